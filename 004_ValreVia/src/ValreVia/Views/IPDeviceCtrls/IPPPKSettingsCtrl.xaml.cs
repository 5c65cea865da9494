/*
 * Code-behind whose constructor just loads the markup with InitializeComponent; the class adds no
 * properties, handlers or state.
 */
using RubiconServer.Configurations;
using RubiconServer.Utils;
using System.Windows;
using System.Windows.Controls;

namespace ValreVia.Views.IPDeviceCtrls
{
    /// <summary>
    /// Логика взаимодействия для IPPPKSettingsCtrl.xaml
    /// </summary>
    public partial class IpPPKSettingsCtrl : UserControl
    {
        public IpPPKSettingsCtrl()
        {
            InitializeComponent();
        }
    }
}
