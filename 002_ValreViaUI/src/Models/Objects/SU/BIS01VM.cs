/*
 * Wraps a BIS01 network device config for the tree view: the constructor registers its name in the
 * shared name dictionary, and GetHelp opens the BIS01 help target through the shell.
 */
using RubiconServer.Configurations.Devices.Net;
using System.Diagnostics;
using ResourceLibrary.Properties;

namespace ValreVia.UI.Models.Objects.SU
{
    internal class BIS01VM : NetDeviceVM
    {
        public BIS01VM(BIS01 cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            UpdateNameInDictionary();
        }

        public override void GetHelp()
        {
            Process.Start(new ProcessStartInfo(Notifications.HelpBIS01) { UseShellExecute = true });
        }
    }
}
