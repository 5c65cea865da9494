/*
 * View model for a PPD device: construction registers its name in the shared dictionary, and
 * GetHelp opens the PPD help target through the shell.
 */
using RubiconServer.Devices;
using System.Diagnostics;
using ResourceLibrary.Properties;

namespace ValreVia.UI.Models.Objects.SU
{
    internal class PPD01VM : NetDeviceVM
    {
        public PPD01VM(PPD cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        private void init()
        {
            UpdateNameInDictionary();
        }

        public override void GetHelp()
        {
            Process.Start(new ProcessStartInfo(Notifications.HelpPPD) { UseShellExecute = true });
        }
    }
}
