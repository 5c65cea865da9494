using System.Windows;
using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of EthernetVM (Ethernet settings and IP devices); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class EthertnetSettingsCtrl : UserControl
    {
        public EthertnetSettingsCtrl()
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
