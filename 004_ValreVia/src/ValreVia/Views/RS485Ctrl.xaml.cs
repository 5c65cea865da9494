using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of RS485VM (network devices); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class RS485Ctrl : UserControl
    {
        public RS485Ctrl()
        {
            InitializeComponent();
        }
    }
}
