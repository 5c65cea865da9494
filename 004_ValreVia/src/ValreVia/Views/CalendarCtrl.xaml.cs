using System.Windows.Controls;
using ValreVia.UI.Models;

namespace ValreVia.Views
{
    /// <summary>
    /// Editor of CalendarVM (calendar and time zones); its DataContext is the object selected in the tree.
    /// </summary>
    public partial class CalendarCtrl : UserControl
    {
        public CalendarCtrl()
        {
            InitializeComponent();
        }
    }
}
