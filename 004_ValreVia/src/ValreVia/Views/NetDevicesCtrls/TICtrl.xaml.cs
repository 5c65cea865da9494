using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для TICtrl.xaml
    /// </summary>
    public partial class TICtrl : UserControl
    {
        /// <summary>
        /// Code-behind only; layout and bindings live in the XAML.
        /// </summary>
        public TICtrl()
        {
            InitializeComponent();
        }
    }
}
