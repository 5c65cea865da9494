/*
 * Code-behind whose constructor only loads the markup through InitializeComponent, with no members
 * of its own.
 */
using RubiconServer;
using RubiconServer.Configurations;
using System.Windows.Controls;

namespace ValreVia.Views.IPDeviceCtrls
{
    /// <summary>
    /// Логика взаимодействия для IPDeviceCtrl.xaml
    /// </summary>
    public partial class IPDeviceCtrl : UserControl
    {
        public IPDeviceCtrl()
        {
            InitializeComponent();
        }
    }
}
