using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of ScriptVM (one script); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class ScriptCtrl : UserControl
    {
        public ScriptCtrl()
        {
            InitializeComponent();
        }
    }
}
