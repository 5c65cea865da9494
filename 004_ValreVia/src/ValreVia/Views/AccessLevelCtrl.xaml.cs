using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of AccessLevelVM (one access level); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class AccessLevelCtrl : UserControl
    {
        public AccessLevelCtrl()
        {
            InitializeComponent();
        }
    }
}
