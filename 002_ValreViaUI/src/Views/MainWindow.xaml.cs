using System.ComponentModel;
using System.Windows;
using ValreVia.UI.ViewModels;

namespace ValreVia.UI.Views;

/// <summary>
///     Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Closing is cancelled whenever GetCanClose returns true. DataContext must be a
    /// MainWindowViewModel, or the cast throws.
    /// </summary>
    private void MainWindow_OnClosing(object sender, CancelEventArgs e)
    {
        MainWindowViewModel vm = (MainWindowViewModel)DataContext;
        e.Cancel = vm.GetCanClose();
    }

    private void Thumb_OnDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
    {
        var actualHeight = ScrollViewer.ActualHeight;
    }
}
