using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of UDPVM (UDP server settings); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class UDPSettingsCtrl : UserControl
    {
        public UDPSettingsCtrl()
        {
            InitializeComponent();
        }
    }
}
