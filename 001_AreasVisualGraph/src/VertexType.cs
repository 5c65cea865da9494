namespace AreasVisualGraph
{
	/// <summary>
	/// Role of a vertex relative to the vertex shown in the middle.
	/// </summary>
	public enum VertexType
	{
		/// <summary>
		/// Base is the vertex in the middle; Child goes on the right and Parent on the left.
		/// </summary>
		Base = 0,
		Child = 1,
		Parent = 2,
	}
}
