using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для RkBinding.xaml
    /// </summary>
    public partial class RkBinding : UserControl
    {
        /// <summary>
        /// Code-behind only; layout and bindings live in the XAML.
        /// </summary>
        public RkBinding()
        {
            InitializeComponent();
        }
    }
}
