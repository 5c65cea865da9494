/*
 * Base for device settings objects, which are observable for change notification and each supply
 * their serialized bytes through GetData.
 */
namespace RubiconServer.AUSettings
{
    public abstract class AUDeviceBase: ObservableObject
    {
        public abstract byte[] GetData();
    }
}
