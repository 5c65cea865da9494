/*
 * View model for the panel itself, shown as a network device. It registers its name at
 * construction and exposes two wires as children once InitWires has been called.
 */
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Objects;
using RubiconServer.Devices;
using System.Collections.Generic;

namespace ValreVia.UI.Models.Objects.SU
{
    internal class NetPPKVM : NetDeviceVM
    {
        /// <summary>
        /// Stays null until InitWires runs.
        /// </summary>
        public IEnumerable<RubiconVisualObjectBase> Children { get; private set; }

        public WireVM Wire1 { get; set; }

        public WireVM Wire2 { get; set; }

        public NetPPKVM(PPK cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        /// <summary>
        /// Sets only Children; the Wire1 and Wire2 properties are not touched here.
        /// </summary>
        public void InitWires(WireVM wire1, WireVM wire2)
        {
            Children = new WireVM[] { wire1, wire2 };
        }

        private void init()
        {
            UpdateNameInDictionary();
        }
    }
}
