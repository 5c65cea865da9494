/*
 * Wireless binding commands 1 to 4. The numbers match Protocol.LadogaBindCommands, but this enum
 * is int-backed.
 */
namespace RunModule
{
    internal enum WIRELESS_COMMAND : int
    {
        WIRELESS_COMMAND_START_BIND = 0x01,
        WIRELESS_COMMAND_STOP_BIND = 0x02,
        WIRELESS_COMMAND_DELETE = 0x03,
        WIRELESS_COMMAND_ERASE_ALL = 0x04
    }
}
