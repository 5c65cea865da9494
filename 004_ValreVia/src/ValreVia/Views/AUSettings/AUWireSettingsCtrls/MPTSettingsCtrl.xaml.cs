/*
 * Code-behind that only loads the markup; the class adds no properties, handlers or state.
 */
using System.Windows.Controls;

namespace ValreVia.Views.AUSettings.AUWireSettingsCtrls
{
    /// <summary>
    /// Логика взаимодействия для MPTSettingsCtrl.xaml
    /// </summary>
    public partial class MPTSettingsCtrl : UserControl
    {
        public MPTSettingsCtrl()
        {
            InitializeComponent();
        }
    }
}
