/*
 * Busy indicator whose rotation animation, the OnStartRotate storyboard in its resources, runs
 * only while the control is visible.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RubiconServerControls.Views
{
    /// <summary>
    /// Логика взаимодействия для WaitingControl.xaml
    /// </summary>
    public partial class WaitingControl : UserControl
    {
        public WaitingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The storyboard begins when IsVisible turns true and is stopped when it turns false, so
        /// the animation never runs while the control is hidden.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var x = (Storyboard)(Resources["OnStartRotate"]);
            if ((bool)e.NewValue)
                x.Begin();
            else
                x.Stop();
        }
    }
}
