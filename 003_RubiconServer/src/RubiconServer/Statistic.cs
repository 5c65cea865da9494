using RubiconServer.Enums;

namespace RubiconServer
{
    /// <summary>
    /// Usage of a panel's capacities: for each kind the limit of the panel type and the current count.
    /// </summary>
    public sealed class Statistic
    {
        public StatisticItem Cfg { get; } = new StatisticItem();
        public StatisticItem Nets { get; } = new StatisticItem();
        public StatisticItem KA2 { get; } = new StatisticItem();
        public StatisticItem Area { get; } = new StatisticItem();
        public StatisticItem File { get; } = new StatisticItem();
        public StatisticItem Node { get; } = new StatisticItem();
        public StatisticItem User { get; } = new StatisticItem();

        // The limits of the type are set by the caller (PPKSettings.PPKVersion).
        public Statistic(PPKType ppkType) { }
    }

    public sealed class StatisticItem : ObservableObject
    {
        private int _max, _value;

        public int Max
        {
            get => _max;
            set { _max = value; OnPropertyChanged(nameof(Max)); }
        }

        public int Value
        {
            get => _value;
            set { _value = value; OnPropertyChanged(nameof(Value)); }
        }
    }
}
