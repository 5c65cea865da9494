/*
 * Access levels as ushort: operator 0x0001, administrator 0x0003, whose bits include the operator
 * bit.
 */
namespace RubiconServer.Enums
{
    public enum UserAccess : ushort
    {
        ACCESS_LEVEL_OPERATOR = 0x0001,
        ACCESS_LEVEL_ADMINISTRATOR = 0x0003,
    }
}
