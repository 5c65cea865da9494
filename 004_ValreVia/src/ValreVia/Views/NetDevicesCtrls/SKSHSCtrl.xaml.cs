using Prism.Commands;
using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для SKSHSCtrl.xaml
    /// </summary>
    public partial class SKSHSCtrl : UserControl
    {
        /// <summary>
        /// Code-behind only; the imported namespaces are not used in this file, and bindings live
        /// in the XAML.
        /// </summary>
        public SKSHSCtrl()
        {
            InitializeComponent();
        }
    }
}
