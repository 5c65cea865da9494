/*
 * Edits a device's RS-232 settings as a single non-deletable tree node. RS232Type passes straight
 * through to CFG.Type so the view can bind the port type, and OnUpdate re-announces it whenever a
 * new configuration arrives. A command takes the PasswordBox itself and copies its password into
 * the modem settings. Reading uses RubiconConnection, and writing wraps CFG in RS232SettingsFile.
 */
using System;
using System.Windows;
using Prism.Commands;
using ValreVia.UI.Helpers;
using ResourceLibrary;
using ResourceLibrary.Utils;
using RubiconServer;
using RubiconServer.Configurations.RS232;
using RubiconServer.Enums;

namespace ValreVia.UI.Models
{
    sealed class RS232VM : RubiconObject<RS232Settings>
    {
        public override FileID FileID => FileID.RS232CONF;
        public override bool CanDelete => false;
        #region public RS232TYPE RS232Type
        public RS232TYPE RS232Type
        {
            get 
            { 
                return CFG.Type; 
            }
            set 
            { 
                CFG.Type = value;
                // Raising CFG rather than RS232Type makes every binding into the configuration
                // re-read after the type changes.
                RaisePropertyChanged("CFG");
            }
        }
        #endregion public RS232TYPE RS232Type
        #region private DelegateCommand<System.Windows.Controls.PasswordBox> _setPassword
        private DelegateCommand<System.Windows.Controls.PasswordBox> _setPassword;
        #endregion private DelegateCommand<System.Windows.Controls.PasswordBox> _setPassword
        #region public DelegateCommand<System.Windows.Controls.PasswordBox> SetPassword
        public DelegateCommand<System.Windows.Controls.PasswordBox> SetPassword
        {
            get
            {
                // The command is created on first access and reused afterwards.
                return _setPassword ?? (_setPassword = new DelegateCommand<System.Windows.Controls.PasswordBox>(passwordChanged));
            }
        }
        #endregion public DelegateCommand<System.Windows.Controls.PasswordBox> SetPassword

        #region constructor
        public RS232VM(Guid ppkid) : base(new RS232Settings(), ppkid)
        {
            Img = "Rs232.png";
            Name = ResourceLibrary.Properties.Notifications.RS232Device;
            ContextMenu = (System.Windows.Controls.ContextMenu)System.Windows.Application.Current.Resources["RS232Menu"];
        }

        protected override System.Threading.Tasks.Task<ICmdResponce<RS232Settings>> readConfiguration()
        {
            return RubiconConnection.Read.RS232();
        }
        #endregion
        #region protected override void OnUpdate()
        protected override void OnUpdate()
        {
            // The update puts a new configuration in CFG, so the pass-through property must be
            // re-announced; otherwise the view keeps showing the old type.
            RaisePropertyChanged("RS232Type");
        }
        #endregion protected override void OnUpdate()
        #region public override RubiconServer.ConfigFiles.ICongigFile GetFile()
        public override RubiconServer.ConfigFiles.ICongigFile GetFile()
        {
            return new RubiconServer.ConfigFiles.RS232SettingsFile(CFG);
        }

        #region public override void UpdateNameInDictionary()
        public override void UpdateNameInDictionary()
        {
            // The key puts 0x1700 in the top 16 bits, OR'd with the PPK complex ID. The stored
            // name is "Настройки " followed by Name.
            RubiconVisualObjectBase.AllDevicesNames[0x1700UL << 48 | Helpers.TreeHelper.GetPPKComplexID(PPKId)] = $"Настройки {Name}";
        }
        #endregion public override void UpdateNameInDictionary()

        #endregion
        #region private void passwordChanged(System.Windows.Controls.PasswordBox passwordBox)
        private void passwordChanged(System.Windows.Controls.PasswordBox passwordBox)
        {
            // The parameter must be a non-null PasswordBox because its Password is read directly.
            // No change notification is raised after the copy.
            CFG.Modem.Password = passwordBox.Password;
        }
        #endregion private void passwordChanged(System.Windows.Controls.PasswordBox passwordBox)
    }
}
