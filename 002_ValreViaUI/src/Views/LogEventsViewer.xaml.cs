using System.Windows.Controls;

namespace ValreVia.UI.Views;

/// <summary>
///     Interaction logic for LogEventsViewer.xaml
/// </summary>
public partial class LogEventsViewer : UserControl
{
    /// <summary>
    /// Loads the markup defined in LogEventsViewer.xaml for this control.
    /// </summary>
    public LogEventsViewer()
    {
        // Must run before any named element from the markup is used.
        InitializeComponent();
    }
}
