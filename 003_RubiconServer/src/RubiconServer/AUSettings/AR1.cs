/*
 * Stores one preset byte, 2 unless given, and serializes it alone as a one-byte payload.
 */
namespace RubiconServer.AUSettings
{
    public class AR1: AUDeviceBase
    {
        public byte Preset { get; set; }

        public AR1()
        {
            Preset = 2;
        }
        public AR1(byte preset)
        {
            Preset = preset;
        }

        public override byte[] GetData()
        {
            return new byte[] { Preset };
        }
    }
}
