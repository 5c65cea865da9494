/*
 * View model for a PU03 device config. It registers its name at construction, offers the panel's
 * access levels with the shared value-0 entry in front, and chooses the help target by the device
 * type.
 */
using ResourceLibrary.Utils;
using RubiconServer.Devices;
using System.Collections.Generic;
using System.Diagnostics;
using ResourceLibrary.Properties;
using RubiconServer.Enums;

namespace ValreVia.UI.Models.Objects.SU
{
    internal sealed class PUO03VM : NetDeviceVM
    {
        private List<ComboBoxItem<ushort>> _accessLevels;

        public override IEnumerable<ComboBoxItem<ushort>> AccessLevels
        {
            get
            {
                // Each read builds a new list: the panel's access levels, with the shared value-0
                // entry inserted first.
                _accessLevels = new List<ComboBoxItem<ushort>>(base.AccessLevels);
                _accessLevels.Insert(0, _empty);


                return _accessLevels;
            }
        }

        public PUO03VM(PU03 cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        private void init()
        {
            UpdateNameInDictionary();
        }

        public override void GetHelp()
        {
            string help = string.Empty;

            // PUO3 and PUO3R each select their own help target; for any other type, help keeps its
            // initial value and is still passed to Process.Start.
            switch (CFG.Type)
            {
                case NetDevType.PUO3:
                    help = Notifications.HelpPUO03;
                    break;
                case NetDevType.PUO3R:
                    help = Notifications.HelpPUO03r;
                    break;
            }

            
            Process.Start(new ProcessStartInfo(help) { UseShellExecute = true });
        }
    }
}
