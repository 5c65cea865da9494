#nullable enable
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace AreasVisualGraph
{
	/// <summary>
	/// Visial view of <see cref="Vertex"/> model.
	/// </summary>
	public interface IVertexView<out T> : INotifyPropertyChanged where T : UIElement
	{
		/// <summary>
		/// Gets the actual <see cref="UIElement"/>.
		/// </summary>
		T UIElement { get; }
		/// <summary>
		/// Gets or sets a value indicating whether parent <see cref="DesignerCanvas"/> is rearranged after an added occurred.
		/// </summary>
		bool Arranged { get; set; }
		/// <summary>
		/// Gets or sets a value indicating a <see cref="Brush"/> of this vertex.
		/// </summary>
		Brush Fill { get; set; }
		/// <summary>
		/// Gets the horizontal position of this view.
		/// </summary>
		double X { get; }
		/// <summary>
		/// Gets the vertical position of this view.
		/// </summary>
		double Y { get; }
		/// <summary>
		/// Gets or sets the width of this view.
		/// </summary>
		double Width { get; set; }
		/// <summary>
		/// Gets or sets the height of this view.
		/// </summary>
		double Height { get; set; }
	}
}
