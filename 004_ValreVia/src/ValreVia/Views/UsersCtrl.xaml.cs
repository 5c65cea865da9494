using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of UsersVM (users of a panel); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class UsersCtrl : UserControl
    {
        public UsersCtrl()
        {
            InitializeComponent();
        }
    }
}
