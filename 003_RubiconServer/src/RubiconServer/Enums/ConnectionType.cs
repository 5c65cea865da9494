/*
 * Transport used to reach a device: RS485 (0) or Ethernet (1).
 */
namespace RubiconServer.Enums
{
    public enum ConnectionType
    {
        RS485,
        Ethernet,
    }
}
