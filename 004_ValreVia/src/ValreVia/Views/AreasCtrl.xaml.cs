using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of AreasVM (areas of a panel); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class AreasCtrl : UserControl
    {
        public AreasCtrl()
        {
            InitializeComponent();
        }
    }
}
