using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для SKIUCtrl.xaml
    /// </summary>
    public partial class SKIUCtrl : UserControl
    {
        /// <summary>
        /// Code-behind only; layout and bindings live in the XAML.
        /// </summary>
        public SKIUCtrl()
        {
            InitializeComponent();
        }
    }
}
