using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of UserVM (one user); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class UserCtrl : UserControl
    {
        public UserCtrl()
        {
            InitializeComponent();
        }
    }
}
