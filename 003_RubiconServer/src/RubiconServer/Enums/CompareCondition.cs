/*
 * Counters that can be compared, numbered implicitly upward from CfgSize as zero.
 */
namespace RubiconServer.Enums
{
    public enum CompareCondition
    {
        CfgSize,
        NetDeviceCount,
        Ka2Count,
        AreaCount,
        NodeCount,
        UserCount,
        FileCount,
        AUCount,
        ScriptInstrCount
    }
}
