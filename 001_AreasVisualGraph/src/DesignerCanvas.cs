#nullable enable
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AreasVisualGraph
{
	/// <summary>
	/// Represents a canvas that is able to put <see cref="VertexView"/> and <see cref="ArrowLine"/>.
	/// </summary>
	public class DesignerCanvas : Canvas
	{
		public static readonly DependencyProperty VertexProperty;

		private int _childrenCount;
		private int _parentsCount;

		public ICommand RefreshCommand { get; }

		/// <summary>
		/// Setting a new Vertex rebuilds the canvas content at once.
		/// </summary>
		private static void onVertexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DesignerCanvas dc)
				dc.UpdateChildren();
		}

		public Vertex Vertex
		{
			get => (Vertex) GetValue(VertexProperty);
			set => SetValue(VertexProperty, value);
		}

		static DesignerCanvas()
		{
			var metadata = new FrameworkPropertyMetadata(onVertexChanged);

			VertexProperty = DependencyProperty.Register(
				"Vertex",
				typeof(Vertex),
				typeof(DesignerCanvas),
				metadata);
		}

		/// <summary>
		/// The horizontal offset between source and target vertices.
		/// </summary>
		private readonly double _xOffset = 20;

		/// <summary>
		/// The horizontal offset of the parents' column to the left of the base vertex.
		/// </summary>
		private readonly double _parentsXOffset = 150;

		/// <summary>
		/// Minimum height of this canvas.
		/// </summary>
		private readonly double _minHeight = 500;

		public DesignerCanvas()
		{
			AllowDrop = true;
			// Without a background the empty parts of the canvas are not hit, so drops there never arrive.
			Background = Brushes.Transparent;
			RefreshCommand = new RoutedCommand();
			var cb = new CommandBinding(RefreshCommand);
			cb.CanExecute += Cb_CanExecute;
			cb.Executed += Cb_Executed;
			CommandBindings.Add(cb);
		}

		private void Cb_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void Cb_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ArrangeChildren();
		}

		protected override void OnDrop(DragEventArgs e)
		{
			if (e.Data.GetData(typeof(VertexView)) is VertexView vv)
			{
				var targetPos = e.GetPosition(this);
				vv.X = targetPos.X;
				vv.Y = targetPos.Y;
			}
		}

		public void UpdateChildren()
		{
			Children.Clear();
			// The editor is reused across areas, so no vertex just leaves the canvas empty.
			if (Vertex == null) return;

			// The shown vertex becomes Base here, so ArrangeChildren places it in the middle; its
			// related vertices take their roles back, as one shown before may still be Base.
			Vertex.Type = VertexType.Base;
			var children = Vertex.Children;
			_childrenCount = children.Count();
			var parents = Vertex.Parents;
			_parentsCount = parents.Count();
			foreach (var child in children)
				child.Type = VertexType.Child;
			foreach (var parent in parents)
				parent.Type = VertexType.Parent;

			// The base view is added first, so ArrangeChildren meets it before its children and
			// sets xChildSide before any child uses it.
			var all = new System.Collections.Generic.List<UIElement>(new[] { Vertex.View });
			all.AddRange(Vertex.GetRelatedViews());


			foreach (var item in all.Distinct())
				Children.Add(item);


			// Before the first arrange, layout is deferred to the base view, which calls this when
			// it loads or its vertex changes.
			if (!Vertex.View.Arranged)
				Vertex.View.ArrageAction = ArrangeChildren;
		}


		public void ArrangeChildren()
		{
			double actualHeight, innerWidth, innerHeight;
			// Before layout the size is zero, so a 500 high canvas is assumed, with its centre at
			// 250,250.
			if (ActualHeight.Equals(0) || ActualWidth.Equals(0))
			{
				actualHeight = _minHeight;
				innerWidth = innerHeight = _minHeight / 2;
			}
			else
			{
				var actualWidth = ActualWidth;
				actualHeight = ActualHeight;
				innerWidth = actualWidth / 2;
				innerHeight = actualHeight / 2;
			}

			var xBaseSide = innerWidth - _parentsXOffset;
			double xChildSide = 0;
			// Children are spread evenly; for 3 children on a 500 high canvas they sit at 125, 250
			// and 375.
			var yChildSide = actualHeight / (_childrenCount + 1);
			// A single parent is put at half the height, which matches the even spread for one.
			var yParentSide = _parentsCount == 1 ? innerHeight : actualHeight / (_parentsCount + 1);
			double yc = 0, yp = 0;
			foreach (var item in Children)
			{
				if (item is VertexView v)
				{
					switch (v.Vertex.Type)
					{
						case VertexType.Base:

							v.X = innerWidth;
							v.Y = innerHeight;
							xChildSide = innerWidth + v.Width;
							break;
						case VertexType.Child:
							v.X = xChildSide + _xOffset;
							v.Y = yc += yChildSide;
							break;
						case VertexType.Parent:
							v.X = xBaseSide - v.Width;
							v.Y = yp += yParentSide;
							break;
						default:
							// Thrown for a VertexView whose Type is not one of the three known
							// roles.
							throw new ArgumentOutOfRangeException();
					}
				}
			}

			Vertex.View.Arranged = true;
		}
	}
}
