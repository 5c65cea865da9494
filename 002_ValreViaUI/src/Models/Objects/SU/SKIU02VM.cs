/*
 * View model for a SKIU02 device. It loads relays at construction, restores a cached version, and
 * saves relays in ApplyChanges without calling the base implementation.
 */
using RubiconServer.Devices;
using System.Diagnostics;
using ResourceLibrary.Properties;

namespace ValreVia.UI.Models.Objects.SU
{
    internal class SKIU02VM : NetDeviceVM
    {
        private SKIU02 _cfg;

        /// <summary>
        /// Writes go through SetProperty, so replacing the config raises a change notification; a
        /// value that is not a SKIU02 throws at the cast.
        /// </summary>
        public override RubiconServer.Configurations.Devices.Net.NetDevice CFG { get => _cfg; protected set => SetProperty(ref _cfg, (SKIU02)value); }

        public SKIU02VM(SKIU02 cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        private void init()
        {
            // A missing config is replaced by a blank SKIU02 before the relays are loaded.
            if (_cfg is null)
                _cfg = new SKIU02();

            _cfg.LoadRelays();
            InitVersion();
            UpdateNameInDictionary();
        }

        public override void ApplyChanges()
        {
            _cfg.SaveRelays();
        }

        public override void GetHelp()
        {
            Process.Start(new ProcessStartInfo(Notifications.HelpSKIU02) { UseShellExecute = true });
        }
    }
}
