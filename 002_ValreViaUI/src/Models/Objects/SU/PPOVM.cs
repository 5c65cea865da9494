/*
 * View model for a PPO device. It only registers its name again at construction, and GetHelp opens
 * the PPO help target through the shell.
 */
using RubiconServer.Devices;
using System.Diagnostics;
using ResourceLibrary.Properties;

namespace ValreVia.UI.Models.Objects.SU
{
    internal sealed class PPOVM : NetDeviceVM
    {
        public PPOVM(PPO cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        private void init()
        {
            UpdateNameInDictionary();
        }

        public override void GetHelp()
        {
            Process.Start(new ProcessStartInfo(Notifications.HelpPPO) { UseShellExecute = true });
        }
    }
}
