using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для KD2Ctrl.xaml
    /// </summary>
    public partial class KD2Ctrl : UserControl
    {
        /// <summary>
        /// Code-behind only; layout and bindings live in the XAML.
        /// </summary>
        public KD2Ctrl()
        {
            InitializeComponent();
        }
    }
}
