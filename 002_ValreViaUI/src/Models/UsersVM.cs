/*
 * Acts as the non-deletable "user database" node under a panel. It reads User configurations
 * through RubiconConnection and wraps each one in a UserVM subscribed to the panel. Adding or
 * removing a child also updates Configs, and ConfigManager saves the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ValreVia.UI.Models.Children;
using RubiconServer.Configurations.Users;
using RubiconServer.Enums;
using ResourceLibrary.Utils;
using ResourceLibrary.Properties;
using ValreVia.UI.Models;
using ValreVia.UI.Models.Objects;
using ValreVia.UI.Helpers;

namespace ValreVia.UI.Models
{
    class UsersVM : RubiconVirtualObject<User, UserVM>
    {
        public override FileID FileID => FileID.USERDB_FILE;

        
        public override bool CanDelete => false;

        public UsersVM(Guid ppkid) :base(ppkid)
        {
            init();
        }

        private void init()
        {
            Img = "Users.png";
            ContextMenu = (System.Windows.Controls.ContextMenu)Application.Current.Resources["UsersMenu"];
            Name = Notifications.UserDB;
        }

        public void UpdateUser(User user)
        {
            // Users are matched by Number, and an incoming user with no local match is ignored.
            var localUsr = Configs.FirstOrDefault(c => c.Number.Equals(user.Number));
            localUsr?.SetData(user.GetData());
        }

        protected override System.Threading.Tasks.Task<IEnumerable<User>> ReadChildrenConfigurations()
        {
            return RubiconConnection.Read.Users();
        }

        protected override void OnUpdate()
        {
            var ppk = TreeHelper.GetPPK(PPKId);
            foreach (var child in Configs.Select(u => new UserVM(u, PPKId)))
            {
                // Each child keeps the handle returned by the panel subscription, so it can
                // unsubscribe later.
                child.UnSubscriber = ppk.Subscribe(child);
                InternalChildren.Add(child);
            }
        }

        protected override void OnInit() => OnUpdate();
        public override void CreateChild()
        {
            // The new user takes a Number chosen by FindEmptyId from the numbers already in use,
            // and the list is saved at once.
            var child = new UserVM(Helper.FindEmptyId(Configs.Select(u => u.Number)), PPKId);
            AddChild(child);
            Save(true);
        }

        protected override void OnAddChild(UserVM child)
        {
            base.OnAddChild(child);
            Configs.Add(child.CFG);
            child.Connected = Connected;
        }
        public override void Save(bool changeState = true)
        {
            // The whole user list is saved for this panel, and changeState is not used.
            ConfigManager.Save(PPKId, Configs);
        }

        internal void ClrearCfgs() => Configs.Clear();

        protected override void OnRemoveChild(UserVM child)
        {
            // Removing a user saves the list right away.
            Configs.Remove(child.CFG);
            Save();
        }
    }
}
