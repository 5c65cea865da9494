/*
 * Code-behind for a XAML user control that loads its markup in the constructor and also exposes
 * one shared red circle shape, built once when the type is first used.
 */
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace RubiconServerControls.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for FindAUSerialsWindow.xaml
    /// </summary>
    public partial class FindAUSerialsWindow : UserControl
    {
        /// <summary>
        /// This single static Path is shared by every instance; the static constructor fills it
        /// with a circle of radius 15 centred at (10,10), so its bounds run from -5 to 25 on both
        /// axes.
        /// </summary>
        public static Path Path;

        static FindAUSerialsWindow()
        {
            Path = new Path();
            var _geometryGroup = new GeometryGroup();
            _geometryGroup.Children.Add(new EllipseGeometry(new Point(10, 10), 15, 15));
            Path.Fill = Brushes.Red;
            Path.Data = _geometryGroup;
        }

        public FindAUSerialsWindow()
        {
            InitializeComponent();
        }
    }
}
