/*
 * Plain mutable holder that bundles a device name, a HID value, a wire number, a device connection
 * and a sequence of existing AU numbers.
 */
namespace ValreVia.UI.Helpers
{
    using RubiconServer;
    using System.Collections.Generic;
    using RubiconServer.Configurations;

    public class AUSearchingParams
    {
        public string DeviceName { get; set; }
        public HID HID { get; set; }
        public byte WireNumber { get; set; }
        public IDeviceConnection Connection { get; set; }
        public IEnumerable<uint> ExistAUs { get; set; }
    }
}
