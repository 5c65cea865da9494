/*
 * A right click on an item's text selects that item. Every selection change is passed to the view
 * model's SelectionChanged command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ValreVia.UI.Models;

namespace ValreVia.UI.Views;

/// <summary>
///     Interaction logic for ObjectsTree.xaml
/// </summary>
public partial class ObjectsTree : UserControl
{
    public ObjectsTree()
    {
        InitializeComponent();
    }

    private void tv_Objects_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Only a click landing on a TextBlock inside an item's content presenter selects that
        // item, so clicks elsewhere leave the selection unchanged.
        if (e.OriginalSource is TextBlock block && block.TemplatedParent is ContentPresenter p &&
            p.Content is RubiconVisualObjectBase content)
            content.IsSelected = true;
    }

    private void tv_Objects_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        => ((ViewModels.ObjectsTreeViewModel)DataContext).SelectionChanged.Execute(e.NewValue as RubiconVisualObjectBase);
}
