/*
 * View model for a PUO03r device. It registers its name at construction and offers the panel's
 * access levels with the shared value-0 entry placed first.
 */
using RubiconServer.Devices;
using System.Collections.Generic;
using ResourceLibrary.Utils;

namespace ValreVia.UI.Models.Objects.SU
{
    internal sealed class PU03rVM : NetDeviceVM
    {
        private List<ComboBoxItem<ushort>> _accessLevels;

        public override IEnumerable<ComboBoxItem<ushort>> AccessLevels
        {
            get
            {
                // Builds a new list on each read from the panel's access levels and inserts the
                // shared value-0 entry at the front, giving [entry 0, level A, level B, and so
                // on].
                _accessLevels = new List<ComboBoxItem<ushort>>(base.AccessLevels);
                _accessLevels.Insert(0, _empty);


                return _accessLevels;
            }
        }

        public PU03rVM(PUO03r cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        private void init()
        {
            UpdateNameInDictionary();
        }
    }
}
