using System.ComponentModel;

namespace RubiconServer
{
    /// <summary>
    /// Base of the bindable config objects: raises PropertyChanged for a named property.
    /// </summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
