using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для SKUPCtrl.xaml
    /// </summary>
    public partial class SKUPCtrl : UserControl
    {
        /// <summary>
        /// Code-behind only; layout and bindings live in the XAML.
        /// </summary>
        public SKUPCtrl()
        {
            InitializeComponent();
        }
    }
}
