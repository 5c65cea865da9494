using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of SMSCommandsVM (SMS commands); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class SMSCommandsCtrl : UserControl
    {
        public SMSCommandsCtrl()
        {
            InitializeComponent();
        }
    }
}
