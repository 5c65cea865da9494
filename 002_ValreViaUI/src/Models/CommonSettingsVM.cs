/*
 * Exposes a device's common settings as a non-deletable tree node with two helpers for the view: a
 * command that sets the root PIN and a list of readers to choose from. The PIN command writes the
 * value both into CFG and into the PPK record kept by TreeHelper, keeping the two in step. Reading
 * uses RubiconConnection, and writing wraps CFG in CommonSettingsFile.
 */
using System;
using Prism.Commands;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models;
using ResourceLibrary.Utils;
using RubiconServer;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations.CommonSettings;
using System.Collections.Generic;
using RubiconServer.SNIDs;

namespace ValreVia.UI.Models
{
    sealed class CommonSettingsVM : RubiconObject<CommonSettings>
    {
        #region private DelegateCommand<string> _passwordChanged
        private DelegateCommand<string> _passwordChanged;
        #endregion private DelegateCommand<string> _passwordChanged
        #region private List<ComboBoxItem<SNID>> _readers
        private List<ComboBoxItem<SNID>> _readers;
        #endregion private List<ComboBoxItem<SNID>> _readers
        public override bool CanDelete => false;
        #region public override RubiconServer.Enums.FileID FileID
        public override RubiconServer.Enums.FileID FileID => RubiconServer.Enums.FileID.CommonSettings;
        #endregion public override RubiconServer.Enums.FileID FileID
        #region public DelegateCommand<string> PasswordChanged
        public DelegateCommand<string> PasswordChanged
        {
            get
            {
                // The command is created on first access and reused afterwards.
                return _passwordChanged ?? (_passwordChanged = new DelegateCommand<string>(onPasswordChanged));
            }
        }
        #endregion public DelegateCommand<string> PasswordChanged
        
        #region public IEnumerable<ComboBoxItem<SNID>> Readers
        public IEnumerable<ComboBoxItem<SNID>> Readers
        {
            get
            {
                // The list is built once and cached, so readers added to the tree later do not
                // appear in it. Its first entry, SNID(0u, 0) labelled "Нет", gives the view a "no
                // reader" choice ahead of the readers from TreeHelper.
                if (_readers == null)
                {
                    _readers = new List<ComboBoxItem<SNID>>() { new ComboBoxItem<SNID>(new SNID(0u, 0), "Нет") };
                    _readers.AddRange(TreeHelper.GetReaders(PPKId));
                }
                return _readers;
            }
        }
        #endregion public IEnumerable<ComboBoxItem<SNID>> Readers

        #region constructor
        public CommonSettingsVM(Guid ppkid) : base(new CommonSettings(), ppkid)
        {
            Img = "PpkSettings.png";
            Name = ResourceLibrary.Properties.Notifications.PPKSettings;
            ContextMenu = (System.Windows.Controls.ContextMenu)System.Windows.Application.Current.Resources["CommonSettingsMenu"];
        }

        public override ICongigFile GetFile()
        {
            return new CommonSettingsFile(CFG);
        }
        #endregion

        #region public override void UpdateNameInDictionary()
        public override void UpdateNameInDictionary()
        {
            // The key puts 0x1010 in the top 16 bits, OR'd with the PPK complex ID, and the
            // current Name is stored under it.
            RubiconVisualObjectBase.AllDevicesNames[0x1010UL << 48 | Helpers.TreeHelper.GetPPKComplexID(PPKId)] = Name;
        }
        #endregion public override void UpdateNameInDictionary()


        #region private void onPasswordChanged(string password) 
        private void onPasswordChanged(string password) 
        {
            // Input that is not a whole number in uint range is ignored without a message; this
            // covers empty text, letters, negatives and anything above 4294967295. For example,
            // "1234" sets RootPin to 1234 and passes the same value to SetPPKPin.
            if (!uint.TryParse(password, out uint _pin))
            { //failed parse
                return;
            }

            CFG.RootPin = _pin;
            Helpers.TreeHelper.SetPPKPin(this.PPKId, _pin);
            RaisePropertyChanged("onPasswordChanged");
        }
        #endregion private void onPasswordChanged(string password) 
        protected override System.Threading.Tasks.Task<ICmdResponce<CommonSettings>> readConfiguration()
        {
            return RubiconConnection.Read.CommonSettings();
        }
    }
}
