using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для BISCtrl.xaml
    /// </summary>
    public partial class BISCtrl : UserControl
    {
        /// <summary>
        /// Code-behind only; layout and bindings live in the XAML.
        /// </summary>
        public BISCtrl()
        {
            InitializeComponent();
        }
    }
}
