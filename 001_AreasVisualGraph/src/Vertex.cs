using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Runtime.CompilerServices;

namespace AreasVisualGraph
{
	/// <summary>
	/// Represents a vertex model.
	/// </summary>
	public class Vertex : INotifyPropertyChanged
	{
		/// <summary>
		/// Gets the identifier of this vertex.
		/// </summary>
		public ushort ID { get; }
		/// <summary>
		/// Gets or sets the name of this vertex.
		/// </summary>
		public string DisplayName { get; set; }
		/// <summary>
		/// Gets or sets the horizontal position of this vertex.
		/// </summary>
		public double X { get; set; }
		/// <summary>
		/// Gets or sets the vertical position of this vertex.
		/// </summary>
		public double Y { get; set; }
		/// <summary>
		/// Gets or sets all useful informations.
		/// </summary>
		public Dictionary<string, string> DisplayInfos { get; set; }
		/// <summary>
		/// Gets a list of all children <see cref="Vertex"/>.
		/// </summary>
		public IEnumerable<Vertex> Children => _children;
		/// <summary>
		/// Gets a list of all parents <see cref="Vertex"/>.
		/// </summary>
		public IEnumerable<Vertex> Parents => _parents;
		/// <summary>
		/// Gets a value indicating whether the initialization of this vertex was finished.
		/// </summary>
		public bool IsInit { get; internal set; }
		/// <summary>
		/// Gets a value for <see cref="VertexView"/>.
		/// </summary>
		internal VertexView View { get; }
		/// <summary>
		/// Gets or sets the type of this vertex.
		/// </summary>
		public VertexType Type { get; internal set; }
		/// <summary>
		/// Gets all connections of this vertex.
		/// </summary>
		internal IEnumerable<UIElement> Connections => _connections;

		/// <summary>
		/// Holds the arrows for this vertex's edges, so they are placed on the canvas together with
		/// the related views.
		/// </summary>
		private readonly List<ArrowLine> _connections = new();
		private readonly List<Vertex> _children = new();
		private readonly List<Vertex> _parents = new();

		/// <summary>
		/// Initialize a new instance of <see cref="Vertex"/>.
		/// </summary>
		/// <param name="id">Id of this vertex.</param>
		/// <param name="name">Name of this vertex.</param>
		public Vertex(ushort id, string name)
		{
			ID = id;
			DisplayName = name;
			DisplayInfos = new Dictionary<string, string>();
			View = new VertexView(this);
		}

		/// <summary>
		/// Add a new child.
		/// </summary>
		/// <param name="child">New child.</param>
		public void AddChild(Vertex child)
		{
			// Marks the added vertex as a Child and draws an arrow from this vertex to it.
			addVertex(child, VertexType.Child);

			// One notification per call, which makes the view rebuild the canvas.
			OnPropertyChanged(nameof(Children));
		}

		/// <summary>
		/// Add a new parent.
		/// </summary>
		/// <param name="parent">New parent.</param>
		public void AddParent(Vertex parent)
		{
			// The arrow runs from the new parent to this vertex.
			addVertex(parent, VertexType.Parent);

			OnPropertyChanged(nameof(Parents));
		}

		/// <summary>
		/// Add an amount of new children.
		/// </summary>
		/// <param name="children">An amount of new children.</param>
		public void AddChildren(IEnumerable<Vertex> children)
		{
			// Each item is added one by one, but the notification is raised once after the loop,
			// so the canvas rebuilds only once for the batch.
			foreach (var item in children)
			{
				addVertex(item, VertexType.Child);
			}

			OnPropertyChanged(nameof(Children));
		}

		/// <summary>
		/// Add an amount of new parents.
		/// </summary>
		/// <param name="parents">An amount of new parents.</param>
		public void AddParents(IEnumerable<Vertex> parents)
		{
			foreach (var item in parents)
			{
				addVertex(item, VertexType.Parent);
			}

			OnPropertyChanged(nameof(Parents));
		}

		/// <summary>
		/// A vertex added as a child and then as a parent keeps only the last role, while both
		/// arrows stay. Duplicates are not checked, so adding the same vertex twice adds a second
		/// arrow.
		/// </summary>
		private void addVertex(Vertex vertex, VertexType type)
		{
			switch (type)
			{
				case VertexType.Child: {
					vertex.Type = VertexType.Child;
					_children.Add(vertex);
					_connections.Add(new ArrowLine(View, vertex.View));

					break;
				}
				case VertexType.Parent: {
					vertex.Type = VertexType.Parent;
					_parents.Add(vertex);
					_connections.Add(new ArrowLine(vertex.View, View));

					break;
				}
			}
		}

		/// <summary>
		/// Gets all views of <see cref="_children"/> and <see cref="_parents"/>.
		/// </summary>
		/// <returns>A collection of <see cref="VertexView"/>.</returns>
		internal IEnumerable<UIElement> GetRelatedViews() =>
			_children.Select(c => c.View).Concat(_parents.Select(p => p.View)).Cast<UIElement>()
				.Concat(_connections);

		public event PropertyChangedEventHandler? PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
