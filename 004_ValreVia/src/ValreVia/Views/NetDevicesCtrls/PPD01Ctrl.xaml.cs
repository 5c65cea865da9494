using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для PPD01Ctrl.xaml
    /// </summary>
    public partial class PPD01Ctrl : UserControl
    {
        /// <summary>
        /// Code-behind only; layout and bindings live in the XAML.
        /// </summary>
        public PPD01Ctrl()
        {
            InitializeComponent();
        }
    }
}
