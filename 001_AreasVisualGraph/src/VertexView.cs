#nullable enable
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AreasVisualGraph
{
	/// <summary>
	/// Represents a visual object of graph vertex.
	/// </summary>
	internal class VertexView : ObjectViewBase
	{
		/// <summary>
		/// Gets or sets an action that will be invoked when parent <see cref="DesignerCanvas"/> should re-arrange.
		/// </summary>
		public Action? ArrageAction { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether parent <see cref="DesignerCanvas"/> is rearranged after an added occurred.
		/// </summary>
		public bool Arranged { get; set; }

		/// <summary>
		/// Gets or sets a value indicating a <see cref="Brush"/> of this vertex.
		/// </summary>
		public Brush? Fill { get; set; }

		/// <summary>
		/// Gets the data of this view that representing a <see cref="Vertex"/>.
		/// </summary>
		public Vertex Vertex { get; }

		/// <summary>
		/// Gets or sets the horizontal position of this view.
		/// </summary>
		public double X
		{
			// Position is stored as a Canvas attached property, so it only takes effect while the
			// view is inside a Canvas.
			get => Canvas.GetLeft(this);
			set
			{
				Canvas.SetLeft(this, value);
				// The model position is updated too, and the change notice makes connected arrows
				// redraw.
				Vertex.X = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the vertical position of this view.
		/// </summary>
		public double Y
		{
			get => Canvas.GetTop(this);
			set
			{
				Canvas.SetTop(this, value);
				Vertex.Y = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the width of this view.
		/// </summary>
		public new double Width
		{
			// Returns the rendered width, not the set one, so it is zero before layout.
			get => ActualWidth;
			set => base.Width = value;
		}

		/// <summary>
		/// Gets or sets the height of this view.
		/// </summary>
		public new double Height
		{
			get => ActualHeight;
			set => base.Height = value;
		}

		public VertexView(Vertex vertex)
		{
			Vertex = vertex;
			AllowDrop = false;
			// A framed name is the visible content; there is no style or template for this view.
			Content = new Border { Background = Brushes.White, BorderBrush = Brushes.Black, BorderThickness = new Thickness(1), Padding = new Thickness(4), Child = new TextBlock { Text = vertex.DisplayName } };

			MouseDown += VertexView_MouseDown;
			// A high z-index keeps vertex views above the arrow lines.
			Panel.SetZIndex(this, 999);

			Loaded += VertexView_Loaded;
			Vertex.PropertyChanged += Vertex_PropertyChanged;
		}

		private void Vertex_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// When the model changes, the canvas that holds this view is rebuilt and then
			// rearranged if an arrange action has been set.
			if (VisualTreeHelper.GetParent(this) is DesignerCanvas canvas)
				canvas.UpdateChildren();

			ArrageAction?.Invoke();
		}

		private void VertexView_Loaded(object sender, RoutedEventArgs e)
		{
			ArrageAction?.Invoke();
		}

		private void VertexView_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// The view itself is the drag data, which the canvas reads in OnDrop to move it.
			DragDrop.DoDragDrop(this, this, DragDropEffects.Move);
		}
	}
}
