using RubiconServer.Enums;
using RubiconServer.Extensions;

namespace RubiconServer
{
    /// <summary>
    /// Capacities of the panel types. The code fixes only some of them: the file-ID ranges
    /// (areas 0x4001-0x4FFF, network devices 0x5001-0x5FFF, Utils.GetIds), 255 devices per address
    /// wire (two wires), and which types have address wires and scripts (Extensions.GetStuffedFilePacks:
    /// PPK_E_9/PPK_T have no wires, PPK has no scripts). The other values are chosen, not known.
    /// </summary>
    public static class RubiconManager
    {
        private const int ID_RANGE = 0x0FFF;             // 0x4001..0x4FFF, 0x5001..0x5FFF
        private const int AU_PER_WIRE = 255;
        private const int WIRES = 2;
        private const int MAX_CFG_SIZE = 1024 * 1024;    // chosen: bytes of configuration files
        private const int MAX_USHORT_COUNT = ushort.MaxValue; // chosen: counts held in a u16

        private static bool hasWires(PPKType t) => t != PPKType.PPK_E_9 && t != PPKType.PPK_T;
        private static bool hasScripts(PPKType t) => t != PPKType.PPK;

        public static int GetMaxCfgSize(PPKType ppkType) => MAX_CFG_SIZE;
        public static int GetMaxNetDeviceCount(PPKType ppkType) => ID_RANGE;
        public static int GetMaxKa2DeviceCount(PPKType ppkType) => ID_RANGE;
        public static int GetMaxAreaCount(PPKType ppkType) => ID_RANGE;
        public static int GetMaxFileCount(PPKType ppkType) => MAX_USHORT_COUNT;
        public static int GetMaxNodeCount(PPKType ppkType) => MAX_USHORT_COUNT;
        public static int GetMaxUserCount(PPKType ppkType) => MAX_USHORT_COUNT;
        public static int GetMaxAUCount(PPKType ppkType) => hasWires(ppkType) ? AU_PER_WIRE * WIRES : 0;
        public static int GetMaxScriptInstrCount(PPKType ppkType) => hasScripts(ppkType) ? MAX_USHORT_COUNT : 0;

        public static int GetMax(PPKType ppkType, CompareCondition condition)
        {
            switch (condition)
            {
                case CompareCondition.CfgSize: return GetMaxCfgSize(ppkType);
                case CompareCondition.NetDeviceCount: return GetMaxNetDeviceCount(ppkType);
                case CompareCondition.Ka2Count: return GetMaxKa2DeviceCount(ppkType);
                case CompareCondition.AreaCount: return GetMaxAreaCount(ppkType);
                case CompareCondition.NodeCount: return GetMaxNodeCount(ppkType);
                case CompareCondition.UserCount: return GetMaxUserCount(ppkType);
                case CompareCondition.FileCount: return GetMaxFileCount(ppkType);
                case CompareCondition.AUCount: return GetMaxAUCount(ppkType);
                case CompareCondition.ScriptInstrCount: return GetMaxScriptInstrCount(ppkType);
            }
            return 0;
        }

        /// <summary>
        /// Empty when the count fits the target type's limit, otherwise what does not fit.
        /// </summary>
        public static string GetConvertConditionDescription(CompareCondition condition, PPKType ppkType, int count, int max)
            => count <= max ? string.Empty
                : $"{condition.GetString()}: {count}, допустимо для {ppkType.GetString()} не более {max}";
    }
}
