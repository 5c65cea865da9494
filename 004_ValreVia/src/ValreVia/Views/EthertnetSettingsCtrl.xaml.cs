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
    }
}
