using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для IBPCtrl.xaml
    /// </summary>
    public partial class IBPCtrl : UserControl
    {
        /// <summary>
        /// Code-behind only; layout and bindings live in the XAML.
        /// </summary>
        public IBPCtrl()
        {
            InitializeComponent();
        }
    }
}
