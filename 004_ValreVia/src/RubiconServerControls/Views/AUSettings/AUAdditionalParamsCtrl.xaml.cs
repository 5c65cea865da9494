/*
 * WPF user control whose markup is loaded at construction and which exposes one bindable
 * dependency property, AuDevice, holding an SNElement that stays null until something sets it.
 */
using System.Windows;
using System.Windows.Controls;
using RubiconServer.Configurations.AddressWires;

namespace RubiconServerControls.Views.AUSettings
{
    /// <summary>
    /// Логика взаимодействия для AUAdditionalParamsCtrl.xaml
    /// </summary>
    public partial class AUAdditionalParamsCtrl : UserControl
    {
        /// <summary>
        /// The registered name "AuDevice" has to match the wrapper property below, so that XAML
        /// bindings resolve to this dependency property.
        /// </summary>
        public static readonly DependencyProperty AuDeviceProperty =
            DependencyProperty.Register("AuDevice", typeof(SNElement), typeof(AUAdditionalParamsCtrl), new PropertyMetadata(null));

        public SNElement AuDevice
        {
            get { return (SNElement)GetValue(AuDeviceProperty); }
            set { SetValue(AuDeviceProperty, value); }
        }
        public AUAdditionalParamsCtrl()
        {
            InitializeComponent();
        }

    }
}
