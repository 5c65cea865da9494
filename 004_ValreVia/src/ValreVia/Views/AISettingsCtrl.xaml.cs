using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of AddressWiresVM (address loop settings); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class AISettingsCtrl : UserControl
    {
        public AISettingsCtrl()
        {
            InitializeComponent();
        }
    }
}
