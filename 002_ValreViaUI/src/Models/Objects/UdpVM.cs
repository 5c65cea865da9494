/*
 * View model for the panel's UDP server settings, shown in the tree as a fixed node that cannot be
 * deleted. It starts from blank settings and reads them from the server by the UDP_CONF file ID.
 * It stores its name in the shared dictionary under that ID combined with the panel's complex ID.
 */
using Prism.Commands;
using ValreVia.UI.Helpers;
using RubiconServer;
using RubiconServer.Configurations.UDP;
using System.Threading.Tasks;
using System.Windows;
using ResourceLibrary.Properties;
using RubiconServer.Enums;

namespace ValreVia.UI.Models.Objects
{
    internal sealed class UDPVM : RubiconObject<UDPServerSettings>
    {
        public override FileID FileID => FileID.UDP_CONF;

        public override bool CanDelete => false;

        public UDPVM(System.Guid ppkid) : base(new UDPServerSettings(), ppkid)
        {
            init();
        }

        protected override Task<ICmdResponce<UDPServerSettings>> readConfiguration() => RubiconConnection.Read.UDP();

        private void init()
        {
            Img = @"UdpServer.png";
            Name = Notifications.UdpServer;
            ContextMenu = (System.Windows.Controls.ContextMenu)Application.Current.Resources["UDPMenu"];
        }

        public override void UpdateNameInDictionary()
        {
            // Uses the same key layout as the network devices: the FileID in the top 16 bits,
            // OR-ed with the panel's complex ID.
            RubiconVisualObjectBase.AllDevicesNames[(ulong)FileID << 48 | TreeHelper.GetPPKComplexID(PPKId)] = Name;
        }
    }
}
