using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of WireVM (one address loop); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class WireCtrl : UserControl
    {
        public WireCtrl()
        {
            InitializeComponent();
        }
    }
}
