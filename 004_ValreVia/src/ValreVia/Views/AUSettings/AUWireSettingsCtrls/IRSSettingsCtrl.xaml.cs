/*
 * The constructor only calls InitializeComponent, and the class declares nothing else.
 */
using System.Windows.Controls;

namespace ValreVia.Views.AUSettings.AUWireSettingsCtrls
{
    /// <summary>
    /// Логика взаимодействия для IRSSettingsCtrl.xaml
    /// </summary>
    public partial class IRSSettingsCtrl : UserControl
    {
        public IRSSettingsCtrl()
        {
            InitializeComponent();
        }
    }
}
