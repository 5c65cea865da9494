/*
 * Wraps a device's peripheral configuration as a single non-deletable tree node with no children.
 * The constructor hands a fresh PeripheryConf to the base, and init replaces CFG only if it is
 * null. Reading goes through RubiconConnection, and writing wraps CFG in PeripheryConfFile.
 */
using System;
using System.Windows;
using RubiconServer;
using RubiconServer.Configurations.Periphery;
using RubiconServer.Enums;

namespace ValreVia.UI.Models
{
    sealed class PeripheryVM: RubiconObject<PeripheryConf>
    {
        public override bool CanDelete => false;
        #region public override FileID FileID
        public override FileID FileID => FileID.PERIPHERY_CONF;
        #endregion public override FileID FileID

        #region public PeripheryVM(Guid ppkid)
        public PeripheryVM(Guid ppkid) : base(new PeripheryConf(), ppkid)
        { 
            init();
        }

        private void init()
        {
            // This fallback leaves a non-null CFG for the bindings and for GetFile.
            if (this.CFG == null)
            {
                CFG = new PeripheryConf();
            }
            Img = "periphery.png";
            Name = ResourceLibrary.Properties.Notifications.PeripheryConf;
            ContextMenu = (System.Windows.Controls.ContextMenu)System.Windows.Application.Current.Resources["PeripheryMenu"];
        }
        #endregion public PeripheryVM(Guid ppkid)
        #region protected override void readConfiguration()
        protected override System.Threading.Tasks.Task<ICmdResponce<PeripheryConf>> readConfiguration()
        {
            return RubiconConnection.Read.Periphery();
        }
        #endregion protected override void readConfiguration()
        public override RubiconServer.ConfigFiles.ICongigFile GetFile()
        {
            return new RubiconServer.ConfigFiles.PeripheryConfFile(CFG);
        }

        #region public override void UpdateNameInDictionary()
        public override void UpdateNameInDictionary()
        {
            // The key puts 0x1050 in the top 16 bits, OR'd with the PPK complex ID, and Name is
            // stored unchanged.
            RubiconVisualObjectBase.AllDevicesNames[0x1050UL << 48 | Helpers.TreeHelper.GetPPKComplexID(PPKId)] = Name;
        }
        #endregion public override void UpdateNameInDictionary()
    }
}
