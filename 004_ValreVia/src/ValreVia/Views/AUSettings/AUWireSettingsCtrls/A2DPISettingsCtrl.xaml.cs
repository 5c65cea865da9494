/*
 * A settings control whose check-box handler puts the named slider back to 48.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ValreVia.Views.AUSettings.AUWireSettingsCtrls
{
    /// <summary>
    /// Логика взаимодействия для A2DPISettingsCtrl.xaml
    /// </summary>
    public partial class A2DPISettingsCtrl : UserControl
    {
        public A2DPISettingsCtrl()
        {
            InitializeComponent();
        }
        private void DefaultCheckBox_OnChecked(object sender, RoutedEventArgs e)
        {
            // Writing slider.Value directly passes 48 on to anything bound to the slider's Value.
            slider.Value = 48;
        }

        private void OnLoaded(object sender, EventArgs e)
        {
        }
    }
}
