using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of PPKVM (panel); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class PPKSettingsCtrl : UserControl
    {
        public PPKSettingsCtrl()
        {
            InitializeComponent();
        }
    }
}
