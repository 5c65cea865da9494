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

    /// <summary>
    /// Typing in a text box or picking in a combo box of the editor marks the selected object as
    /// changed; changes made by the program (a new DataContext) happen without the focus and are
    /// not counted.
    /// </summary>
    private void editor_OnEdited(object sender, RoutedEventArgs e)
    {
        if (e.OriginalSource is System.Windows.Controls.TextBox or System.Windows.Controls.ComboBox && ((UIElement)e.OriginalSource).IsKeyboardFocusWithin)
            ((ObjectsTreeViewModel)objectsTree.DataContext).Selected?.RaiseChangesCommand.Execute(null);
    }

    private void Thumb_OnDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
    {
        var actualHeight = ScrollViewer.ActualHeight;
    }
}
