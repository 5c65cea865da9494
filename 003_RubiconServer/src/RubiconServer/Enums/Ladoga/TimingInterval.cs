/*
 * Intervals are numbered by position, not by seconds: INTERVAL_10MIN is 6.
 */
namespace RubiconServer.Enums.Ladoga
{
    public enum TimingInterval
    {
        INTERVAL_NOT = 0,
        INTERVAL_10S = 1,
        INTERVAL_15S = 2,
        INTERVAL_30S = 3,
        INTERVAL_1MIN = 4,
        INTERVAL_5MIN = 5,
        INTERVAL_10MIN = 6,
    }
}
