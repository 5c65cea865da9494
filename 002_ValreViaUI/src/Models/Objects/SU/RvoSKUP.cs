/*
 * View model for a SKUP device. It registers its name at construction, and GetHelp opens the SKUP
 * help target through the shell.
 */
using RubiconServer.Devices;
using System.Diagnostics;
using ResourceLibrary.Properties;

namespace ValreVia.UI.Models.Objects.SU
{
    internal sealed class RvoSKUP : NetDeviceVM
    {
        public RvoSKUP(SKUP cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        private void init()
        {
            UpdateNameInDictionary();
        }

        public override void GetHelp()
        {
            Process.Start(new ProcessStartInfo(Notifications.HelpSKUP) { UseShellExecute = true });
        }
    }
}
