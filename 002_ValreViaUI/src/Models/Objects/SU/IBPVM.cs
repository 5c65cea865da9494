/*
 * View model for an IBP network device; construction only registers its name in the shared
 * dictionary again.
 */
using RubiconServer.Devices;

namespace ValreVia.UI.Models.Objects.SU
{
    internal class IBPVM : NetDeviceVM
    {
        public IBPVM(IBP cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        private void init() => UpdateNameInDictionary();
    }
}
