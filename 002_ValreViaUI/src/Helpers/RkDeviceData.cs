using Prism.Mvvm;
using RubiconServer.Enums.Ladoga;

namespace ValreVia.UI.Helpers
{
    /// <summary>
    /// Settings of the radio devices to add: first address, how many, their type, timing and
    /// retries (the arguments of RkLadoga.AddDevice).
    /// </summary>
    public class RkDeviceData : BindableBase
    {
        private byte _address;
        private byte _count = 1;
        private TalraliaType _type;
        private TimingInterval _interval;
        private byte _retry;

        public byte Address { get => _address; set => SetProperty(ref _address, value); }
        public byte Count { get => _count; set => SetProperty(ref _count, value); }
        public TalraliaType Type { get => _type; set => SetProperty(ref _type, value); }
        public TimingInterval Interval { get => _interval; set => SetProperty(ref _interval, value); }
        public byte Retry { get => _retry; set => SetProperty(ref _retry, value); }
    }
}
