/*
 * Shared base adding four relay on/off bytes, which ISM5 serializes first in its block.
 */
namespace RubiconServer.AUSettings
{
    public abstract class ISMBase : AUDeviceBase
    {
        public byte Relay1On { get; set; }
        public byte Relay1Off { get; set; }
        public byte Relay2On { get; set; }
        public byte Relay2Off { get; set; }
    }
}
