using System.Windows;
using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of CommonSettingsVM (common panel settings); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class CommonSettingsCtrl : UserControl
    {
        public CommonSettingsCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox has no bindable password: each change is handed to the view model, which
        /// keeps it as the panel's PIN when it is a number.
        /// </summary>
        private void password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            (DataContext as CommonSettingsVM)?.PasswordChanged.Execute(password.Password);
            (DataContext as RubiconVisualObjectBase)?.RaiseChangesCommand.Execute(null);
        }
    }
}
