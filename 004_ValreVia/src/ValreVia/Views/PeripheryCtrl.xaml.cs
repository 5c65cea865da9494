using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of PeripheryVM (periphery settings); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class PeripheryCtrl : UserControl
    {
        public PeripheryCtrl()
        {
            InitializeComponent();
        }
    }
}
