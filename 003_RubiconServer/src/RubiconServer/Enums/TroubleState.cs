/*
 * Health levels: NORM 0, then WARNING 1, TROUBLE 2 and LOSTCONNECTION 3.
 */
namespace RubiconServer.Enums
{
    public enum TroubleState
    {
        NORM = 0,
        WARNING,
        TROUBLE,
        LOSTCONNECTION
    }
}
