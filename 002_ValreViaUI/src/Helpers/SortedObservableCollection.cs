using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ValreVia.UI.Helpers
{
    /// <summary>
    /// Observable collection that keeps its items in ascending order: Add inserts each item at its
    /// sorted place.
    /// </summary>
    public class SortedObservableCollection<T> : ObservableCollection<T>
    {
        public SortedObservableCollection(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }

        protected override void InsertItem(int index, T item)
        {
            index = 0;
            while (index < Count && Comparer<T>.Default.Compare(this[index], item) <= 0)
                index++;
            base.InsertItem(index, item);
        }
    }
}
