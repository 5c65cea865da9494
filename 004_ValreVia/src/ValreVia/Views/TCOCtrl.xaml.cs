using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of TCOVM (one technical means / link); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class TCOCtrl : UserControl
    {
        public TCOCtrl()
        {
            InitializeComponent();
        }
    }
}
