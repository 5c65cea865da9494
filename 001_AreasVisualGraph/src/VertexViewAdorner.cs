/*
 * Adorner that draws a blue ellipse with a 2-pixel crimson outline and radii 10 by 25, centered 20
 * units above the adorned element's top-left corner.
 */
#nullable enable
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using RubiconServer.Annotations;

namespace AreasVisualGraph
{
	internal class VertexViewAdorner : Adorner
	{
		public VertexViewAdorner([NotNull] UIElement adornedElement) : base(adornedElement)
		{
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			drawingContext.DrawEllipse(Brushes.Blue, new Pen(Brushes.Crimson, 2), new Point(0, -20), 10, 25);
		}
	}
}
