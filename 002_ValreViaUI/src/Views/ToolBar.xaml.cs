using System.Windows.Controls;

namespace ValreVia.UI.Views;

/// <summary>
///     Логика взаимодействия для ToolBar.xaml
/// </summary>
public partial class ToolBar : UserControl
{
    /// <summary>
    /// Loads the markup defined in ToolBar.xaml for this control.
    /// </summary>
    public ToolBar()
    {
        InitializeComponent();
    }
}
