using System.Linq;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using ValreVia.UI.Helpers.Extensions;

namespace ValreVia.UI.Models.Objects
{
    /// <summary>
    /// Counts what a panel's configuration holds, one count per <see cref="CompareCondition"/>, for the
    /// panel statistic and the capacity check of a type change. Nodes are counted as the TCOs of all
    /// areas (chosen, not known).
    /// </summary>
    internal sealed class RubiconObjectCounter
    {
        private readonly PPKVM _ppk;

        public RubiconObjectCounter(PPKVM ppk)
        {
            _ppk = ppk;
        }

        public int Calculate(CompareCondition condition)
        {
            switch (condition)
            {
                case CompareCondition.CfgSize:
                    return _ppk.GetConfigInfo().GetStuffedFilePacks().Sum(f => RubiconServer.Utils.Utils.GetFileData(f, out _).Length);
                case CompareCondition.FileCount:
                    return _ppk.GetConfigInfo().GetStuffedFilePacks().Count();
                case CompareCondition.NetDeviceCount:
                    return _ppk.RS485.Children.Count();
                case CompareCondition.Ka2Count:
                    return _ppk.RS485.Children.Count(su => su.CFG.Type == NetDevType.KA2);
                case CompareCondition.AreaCount:
                    return _ppk.Areas.Configs.Count;
                case CompareCondition.NodeCount:
                    return _ppk.Areas.Configs.Sum(a => a.TCOs.Count());
                case CompareCondition.UserCount:
                    return _ppk.Users.Configs.Count;
                case CompareCondition.AUCount:
                    return _ppk.AddressWires.Wire1.CFG.AUDevices.Count + _ppk.AddressWires.Wire2.CFG.AUDevices.Count;
                case CompareCondition.ScriptInstrCount:
                    return _ppk.Scripts.Configs.Sum(s => s.Instructions?.Count ?? 0);
            }
            return 0;
        }
    }
}
