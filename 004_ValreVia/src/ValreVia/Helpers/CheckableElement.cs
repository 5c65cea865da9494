/*
 * A bindable pair of a name and a checked flag; each setter goes through Prism's SetProperty, so
 * views bound to either property see every change.
 */
using Prism.Mvvm;

namespace ValreVia.Helpers
{
    class CheckableElement : BindableBase
    {
        string _name;
        bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        /// <summary>
        /// The defaults pass through the setters, so a new item starts with a null name and
        /// unchecked unless told otherwise.
        /// </summary>
        public CheckableElement(string name = null, bool isChecked = false)
        {
            Name = name;
            IsChecked = isChecked;
        }
    }
}
