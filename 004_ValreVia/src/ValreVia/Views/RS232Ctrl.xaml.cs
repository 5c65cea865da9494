using System.Windows;
using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views {
    
    /// <summary>
    /// RS232Ctrl
    /// </summary>
    public partial class RS232Ctrl : UserControl {
        
        public RS232Ctrl() {
            // Must run first; named controls such as rs232Type stay null until then.
            InitializeComponent();
        }

        /// <summary>
        /// The modem password is not bindable: each change is handed to RS232VM.SetPassword.
        /// </summary>
        private void onPasswordChanged(object sender, RoutedEventArgs e)
        {
            (DataContext as RS232VM)?.SetPassword.Execute((PasswordBox)sender);
            (DataContext as RubiconVisualObjectBase)?.RaiseChangesCommand.Execute(null);
        }
    }
}
