/*
 * Groups a panel's scripts: Configs holds one Script config per script, and each has a ScriptVM
 * child. A new script gets a free ID taken from the existing configs, is added to both lists and
 * is saved locally; removal reverses this and deletes the local file.
 */
using ResourceLibrary.Utils;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Objects.SU;
using RubiconServer;
using RubiconServer.Configurations.Devices;
using RubiconServer.Configurations.Scripts;
using RubiconServer.ConfigFiles;
using RubiconServer.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using ResourceLibrary.Properties;

namespace ValreVia.UI.Models
{
   internal sealed class ScriptsVM : RubiconVirtualObject<Script, ScriptVM>
    {
        public override FileID FileID => FileID.SCRIPTS;

        public override bool CanDelete => false;

        public ScriptsVM(Guid ppkid) : base(ppkid)
        {
            Img = "Script.png";
            Name = Notifications.Scripts;
            ContextMenu = Application.Current.Resources["ScriptsMenu"] as ContextMenu;
        }

        public ushort GetEmptyID()
        {
            // Only the IDs of scripts already in Configs are considered.
            return Configs.Select(s => s.ID).FindEmptyId();   
        }

        /// <summary>
        /// Matches on the config's FileID, not its ID; gives null when no script matches.
        /// </summary>
        internal ScriptVM this[ushort id]
            => InternalChildren.FirstOrDefault(s => s.CFG.FileID.Equals(id));


        public override void CreateChild()
        {
            ScriptVM child = new ScriptVM(GetEmptyID(), PPKId);
            Configs.Add(child.CFG);
            AddChild(child);
            ConfigManager.Save(PPKId, child.CFG);
        }

        protected override void OnRemoveChild(ScriptVM child)
        {
            Configs.Remove(child.CFG);
            ConfigManager.Delete(PPKId, child.CFG.FileID);
        }

        protected override void OnUpdate()
        {
            // Builds one ScriptVM per config already held in Configs.
            Configs.ForEach(c => AddChild(new ScriptVM(c, PPKId)));
        }

        protected override void OnInit()
        {
            OnUpdate();
        }

        protected override Task<IEnumerable<Script>> ReadChildrenConfigurations()
            => RubiconConnection.Read.Scripts();

    }
}
