using RubiconServer.Configurations;
using RubiconServer.Utils;
using System.Windows;
using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views.IPDeviceCtrls
{
    /// <summary>
    /// Логика взаимодействия для IPPPKSettingsCtrl.xaml
    /// </summary>
    public partial class IpPPKSettingsCtrl : UserControl
    {
        /// <summary>
        /// Only builds the XAML tree; the class name differs in case from its file name, and the
        /// XAML x:Class must match the class name.
        /// </summary>
        public IpPPKSettingsCtrl()
        {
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
    }
}
