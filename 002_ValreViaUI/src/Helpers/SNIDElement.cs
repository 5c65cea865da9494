using Prism.Mvvm;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.SNIDs;
using RubiconServer.Utils;

namespace ValreVia.UI.Helpers
{
    /// <summary>
    /// An address device found on a loop: the full serial holds the device type in its top byte
    /// and the serial number in the lower 24 bits.
    /// </summary>
    public class SNIDElement : BindableBase
    {
        private bool _isSelected;

        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
        public SNID Snid { get; }
        public uint SerialNumber => Snid.SerialNumber.GetSerialNumber();
        public AUType Type => Snid.SerialNumber.GetSisType();
        public string AUName => Type.GetString();

        public SNIDElement(SNID snid, bool isSelected)
        {
            Snid = snid;
            _isSelected = isSelected;
        }
    }
}
