using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для PPOCtrl.xaml
    /// </summary>
    public partial class PPOCtrl : UserControl
    {
        /// <summary>
        /// Code-behind only; layout and bindings live in the XAML.
        /// </summary>
        public PPOCtrl()
        {
            InitializeComponent();
        }
    }
}
