using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ValreVia.UI.Helpers
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items one by one, raising a change for each.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }
    }
}
