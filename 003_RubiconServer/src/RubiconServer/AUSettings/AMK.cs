/*
 * Wraps one stored byte, zero unless passed in, and returns it unchanged as a one-byte payload.
 */
namespace RubiconServer.AUSettings
{
    public class AMK: AUDeviceBase
    {
        byte _rzrv;

        public AMK() { }
        public AMK(byte rzrv)
        {
            _rzrv = rzrv;
        }

        public override byte[] GetData()
        {
            return new[] { _rzrv };
        }
    }
}
