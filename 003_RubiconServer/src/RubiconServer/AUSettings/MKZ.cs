/*
 * Settings made of a single mode byte. The byte constructor reads data[0], and GetData returns it
 * as a one-byte array.
 */
namespace RubiconServer.AUSettings
{
    public class MKZ : AUDeviceBase
    {
        public byte MkzMode { get; set; }
        public MKZ()
        {
            MkzMode = 0;
        }
        public MKZ(byte[] data)
        {
            MkzMode = data[0];
        }

        public override byte[] GetData()
        {
            return new byte[] { MkzMode };
        }
    }
}
