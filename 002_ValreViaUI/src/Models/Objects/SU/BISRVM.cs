/*
 * View model for a BISR network device. Construction first loads any cached version into
 * VersionView through InitVersion, then registers the device name; GetHelp opens the BISR help
 * target through the shell.
 */
using RubiconServer.Devices;
using System.Diagnostics;
using ResourceLibrary.Properties;

namespace ValreVia.UI.Models.Objects.SU
{
    internal class BISRVM : NetDeviceVM
    {
        public BISRVM(BISR cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
            UpdateNameInDictionary();
        }

        private void init()
        {
            InitVersion();
        }

        public override void GetHelp()
        {
            Process.Start(new ProcessStartInfo(Notifications.HelpBISR) { UseShellExecute = true });
        }
    }
}
