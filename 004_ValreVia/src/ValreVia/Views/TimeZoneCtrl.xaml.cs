using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of TimeZoneVM (one time zone); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class TimeZoneCtrl : UserControl
    {
        public TimeZoneCtrl()
        {
            InitializeComponent();
        }
    }
}
