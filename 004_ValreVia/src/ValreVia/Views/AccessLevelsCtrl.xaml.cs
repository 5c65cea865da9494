using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of AccessLevelsVM (access levels of a panel); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class AccessLevelsCtrl : UserControl
    {
        public AccessLevelsCtrl()
        {
            InitializeComponent();
        }
    }
}
