using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для NetDeviceCtrl.xaml
    /// </summary>
    public partial class NetDeviceCtrl : UserControl
    {
        /// <summary>
        /// Code-behind only; layout, bindings and behaviour are defined in the XAML.
        /// </summary>
        public NetDeviceCtrl()
        {
            InitializeComponent();
        }
    }
}
