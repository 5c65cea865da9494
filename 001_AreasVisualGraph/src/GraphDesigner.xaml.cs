/*
 * Code-behind for the designer control: the constructor loads the XAML-defined content, and the
 * button click handler does nothing.
 */
#nullable enable
using System.Windows;
using System.Windows.Controls;

namespace AreasVisualGraph
{
	/// <summary>
	/// Interaction logic for GraphDesigner.xaml
	/// </summary>
	public partial class GraphDesigner : UserControl
	{
		public GraphDesigner()
		{
			InitializeComponent();
		}

		private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
		{
		}
	}
}
