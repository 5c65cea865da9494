using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of ScriptsVM (scripts of a panel); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class ScriptsCtrl : UserControl
    {
        public ScriptsCtrl()
        {
            InitializeComponent();
        }
    }
}
