#nullable enable
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace AreasVisualGraph
{
	/// <summary>
	/// Base class for ObjectView
	/// </summary>
	public class ObjectViewBase : ContentControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Raised by derived views so that arrows and other listeners can follow changes.
		/// </summary>
		public event PropertyChangedEventHandler? PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged" /> event.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
