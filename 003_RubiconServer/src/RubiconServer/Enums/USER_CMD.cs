/*
 * Operation codes 1 to 3 for user records: read, write, delete.
 */
namespace RubiconServer.Enums
{
    internal enum USER_CMD : int
    {
        READ = 0x01,
        WRITE = 0x02,
        DELETE = 0x03,
    }
}
