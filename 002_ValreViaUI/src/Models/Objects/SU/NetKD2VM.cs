/*
 * View model for a KD2 network device. Construction restores any cached version into VersionView
 * and then registers the name; GetHelp opens the KD2 help target through the shell.
 */
using RubiconServer.Devices;
using System.Diagnostics;
using ResourceLibrary.Properties;

namespace ValreVia.UI.Models.Objects.SU
{
    internal class NetKD2VM : NetDeviceVM
    {
        public NetKD2VM(KD2 cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        public override void GetHelp()
        {
            Process.Start(new ProcessStartInfo(Notifications.HelpKD2) { UseShellExecute = true });
        }

        private void init()
        {
            InitVersion();
            UpdateNameInDictionary();
        }
    }
}
