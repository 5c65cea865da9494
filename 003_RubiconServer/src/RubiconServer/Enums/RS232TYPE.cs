/*
 * What the RS232 port drives: DISABLED 0, PRINTER 1, MODEM 2, ARCHER 3.
 */
namespace RubiconServer.Enums
{
    public enum RS232TYPE
    {
        DISABLED = 0,
        PRINTER = 1,
        MODEM = 2,
        ARCHER = 3,
    }
}
