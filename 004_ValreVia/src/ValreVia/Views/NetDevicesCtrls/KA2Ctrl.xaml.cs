using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для KA2Ctrl.xaml
    /// </summary>
    public partial class KA2Ctrl : UserControl
    {
        /// <summary>
        /// Code-behind only; layout and bindings live in the XAML.
        /// </summary>
        public KA2Ctrl()
        {
            InitializeComponent();
        }
    }
}
