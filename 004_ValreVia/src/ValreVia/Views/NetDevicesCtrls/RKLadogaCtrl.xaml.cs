/*
 * Code-behind that forwards a routed click event to the view model's AddDeviceCommand.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для RKLadogaCtrl.xaml
    /// </summary>
    public partial class RKLadogaCtrl : UserControl
    {
        public RKLadogaCtrl()
        {
            InitializeComponent();
        }

        private void AddDevice(object sender, RoutedEventArgs e)
        {
            // Requires DataContext to be an RkLadogaVM. Any other type yields null from the cast.
            ValreVia.UI.Models.Objects.SU.RkLadogaVM vm = this.DataContext as ValreVia.UI.Models.Objects.SU.RkLadogaVM;
            vm.AddDeviceCommand.Execute();
        }
    }
}
