/*
 * Draws a connector between two vertex views: a line from the source's center to the sink, with a
 * small circle marking the sink end. The geometry is rebuilt from the views' current positions and
 * sizes each time WPF asks for it. A redraw is requested on load and whenever either view raises
 * PropertyChanged, as it does when its X or Y is set.
 */
#nullable enable
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using RubiconServer.Annotations;
using Size = System.Windows.Size;

namespace AreasVisualGraph
{
	/// <summary>
	/// Arrow shape between two vertices.
	/// </summary>
	internal class ArrowLine : Shape, INotifyPropertyChanged
	{
		public double X1 => Source.X + (Source.Width / 2);
		public double Y1 => Source.Y + (Source.Height / 2);

		/// <summary>
		/// When the source lies left of the sink, the line ends at the sink's left edge, otherwise
		/// at its horizontal center; e.g. for a sink at X 250 with width 80, source X 100 gives 250
		/// and source X 300 gives 290.
		/// </summary>
		public double X2 => Source.X < Sink.X ? Sink.X : Sink.X + (Sink.Width / 2);
		public double Y2 => Sink.Y + (Sink.Height / 2);

		public VertexView Sink { get; }
		public VertexView Source { get; }

		/// <summary>
		/// One 10-by-10 ellipse is reused by every geometry build; only its center moves to the
		/// line's end.
		/// </summary>
		private readonly EllipseGeometry _circle;

		/// <summary>
		/// Initialize a new instance of <see cref="ArrowLine"/>.
		/// </summary>
		/// <param name="source">Source of arrow.</param>
		/// <param name="sink">Sink of arrow.</param>
		public ArrowLine(VertexView source, VertexView sink)
		{
			Source = source;
			Sink = sink;
			Stroke = Brushes.Black;

			_circle = new EllipseGeometry(new Rect(new Size(10, 10)));
			Loaded += ArrowLine_Loaded;
			Source.PropertyChanged += Source_PropertyChanged;
			Sink.PropertyChanged += Sink_PropertyChanged;
		}

		private void Sink_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			update();
		}

		private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			update();
		}

		private void ArrowLine_Loaded(object sender, RoutedEventArgs e)
		{
			update();
		}


		protected override Geometry DefiningGeometry
		{
			get
			{
				var group = new GeometryGroup();

				var lineGeometry = new LineGeometry(new Point(X1, Y1), new Point(X2, Y2));

				_circle.Center = new Point(X2, Y2);


				group.Children.Add(_circle);
				group.Children.Add(lineGeometry);
				return group;
			}
		}

		private void update()
		{
			InvalidateVisual();
		}


		public event PropertyChangedEventHandler? PropertyChanged;

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
