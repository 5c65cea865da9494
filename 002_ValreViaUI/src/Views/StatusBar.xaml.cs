using System.Windows.Controls;

namespace ValreVia.UI.Views;

/// <summary>
///     Логика взаимодействия для StatusBar.xaml
/// </summary>
public partial class StatusBar : UserControl
{
    /// <summary>
    /// Loads the markup defined in StatusBar.xaml for this control.
    /// </summary>
    public StatusBar()
    {
        InitializeComponent();
    }
}
