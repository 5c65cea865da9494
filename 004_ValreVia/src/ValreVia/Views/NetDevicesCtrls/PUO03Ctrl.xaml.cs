using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для PUO03Ctrl.xaml
    /// </summary>
    public partial class PUO03Ctrl : UserControl
    {
        /// <summary>
        /// Code-behind only; layout and bindings live in the XAML.
        /// </summary>
        public PUO03Ctrl()
        {
            InitializeComponent();
        }
    }
}
