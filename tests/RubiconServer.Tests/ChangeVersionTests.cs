using RubiconServer.Configurations;
using RubiconServer.Enums;
using Xunit;

namespace RubiconServer.Tests
{
    /// <summary>
    /// The capacity check of a panel type change (ChangeVersionDialogViewModel): a condition passes
    /// when the target type's limit is at least what the configuration uses; a failing condition
    /// gets a description and refuses the change.
    /// </summary>
    public class ChangeVersionTests
    {
        [Fact]
        public void TypeWithoutAddressWiresRefusesAConfigurationWithAddressDevices()
        {
            const int used = 3;
            var noWires = RubiconManager.GetMax(PPKType.PPK_T, CompareCondition.AUCount);
            Assert.False(noWires >= used);
            Assert.NotEmpty(RubiconManager.GetConvertConditionDescription(CompareCondition.AUCount, PPKType.PPK_T, used, noWires));

            var withWires = RubiconManager.GetMax(PPKType.PPK_E, CompareCondition.AUCount);
            Assert.True(withWires >= used);
            Assert.Empty(RubiconManager.GetConvertConditionDescription(CompareCondition.AUCount, PPKType.PPK_E, used, withWires));
        }

        [Fact]
        public void AppliedTypeSetsTheStatisticLimitsOfThatType()
        {
            var cfg = new PPKSettings(PPKType.PPK_E);
            cfg.Statistic.Area.Value = 5;
            cfg.PPKVersion = PPKType.PPK_T;
            Assert.Equal(RubiconManager.GetMax(PPKType.PPK_T, CompareCondition.AreaCount), cfg.Statistic.Area.Max);
            Assert.Equal(0, cfg.Statistic.Area.Value);
        }
    }
}
