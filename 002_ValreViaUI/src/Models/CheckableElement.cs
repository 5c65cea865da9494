/*
 * Bindable list row holding a name, a ushort ID, checked and enabled flags, an area string and a
 * TCO reference. Each setter goes through SetProperty, which raises PropertyChanged only when the
 * value actually changes.
 */
using Prism.Mvvm;
using RubiconServer.Configurations.Areas;

namespace ValreVia.UI.Models
{
    public class CheckableElement : BindableBase
    {
        private string _name;
        private ushort _id;
        private bool _isChecked;
        private string _area;
        private TCO _tco;
        private bool _isEnabled;

        public string Area
        {
            get => _area;
            set=>SetProperty(ref _area, value);
        }

        public string Name
        {
            get => _name;
            set=>SetProperty(ref _name, value);
        }

        public ushort ID
        {
            get => _id;
            set=>SetProperty(ref _id, value);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set=>SetProperty(ref _isChecked, value);
        }

        public TCO TCO { get => _tco; set=>SetProperty(ref _tco, value);}

        public bool IsEnabled { get => _isEnabled; set=>SetProperty(ref _isEnabled, value); }

        /// <summary>
        /// Area and TCO stay null until they are assigned after construction; isChecked defaults to
        /// false and isEnabled to true.
        /// </summary>
        public CheckableElement(string name, ushort id, bool isChecked = false, bool isEnabled = true)
        {
            Name = name;
            ID = id;
            IsChecked = isChecked;
            IsEnabled = isEnabled;
        }
    }
}
