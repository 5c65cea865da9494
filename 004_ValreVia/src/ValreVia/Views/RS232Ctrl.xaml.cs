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
        /// Typing in a text box or picking in a combo box marks the edited object as changed; changes
        /// made by the program (a new DataContext) happen without the focus and are not counted.
        /// </summary>
        private void onEdited(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TextBox or ComboBox && ((UIElement)e.OriginalSource).IsKeyboardFocusWithin)
                (DataContext as RubiconVisualObjectBase)?.RaiseChangesCommand.Execute(null);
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
