/*
 * Code-behind that only loads the control's markup and adds no members or handlers.
 */
using System.Windows.Controls;

namespace ValreVia.Views.AUSettings.AUWireSettingsCtrls
{
    /// <summary>
    /// Логика взаимодействия для AVISettingsCtrl.xaml
    /// </summary>
    public partial class AVISettingsCtrl : UserControl
    {
        public AVISettingsCtrl()
        {
            InitializeComponent();
        }
    }
}
