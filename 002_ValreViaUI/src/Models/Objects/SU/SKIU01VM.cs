/*
 * View model for a SKIU01 device. Its relays are loaded from the config at construction and saved
 * back by ApplyChanges, which replaces the base implementation and does not call it.
 */
using RubiconServer.Devices;
using System.Diagnostics;
using ResourceLibrary.Properties;

namespace ValreVia.UI.Models.Objects.SU
{
    internal sealed class SKIU01VM : NetDeviceVM
    {
        public SKIU01VM(SKIU01 cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        private void init()
        {
            // Falls back to a new SKIU01 so that LoadRelays has a config to work on.
            if (CFG is null)
                CFG = new SKIU01();

            (CFG as SKIU01).LoadRelays();
            InitVersion();
            UpdateNameInDictionary();
        }

        public override void ApplyChanges()
        {
            (CFG as SKIU01).SaveRelays();
        }

        public override void GetHelp()
        {
            Process.Start(new ProcessStartInfo(Notifications.HelpSKIU01) { UseShellExecute = true });
        }
    }
}
