/*
 * Holds one threshold byte for a device setting, 14 unless given, and serializes it as a one-byte
 * array.
 */
namespace RubiconServer.AUSettings
{
    public class A2DPI: AUDeviceBase
    {
        public byte Threshold { get; set; }

        public A2DPI()
        {
            Threshold = 14;
        }
        public A2DPI(byte threshold)
        {
            Threshold = threshold;
        }

        public override byte[] GetData()
        {
            return new[] { Threshold };
        }
    }
}
