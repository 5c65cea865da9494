using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of AreaVM (one area); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class AreaCtrl : UserControl
    {
        public AreaCtrl()
        {
            InitializeComponent();
        }
    }
}
