// Stand-in for Prism 4's Microsoft.Practices.Prism.CollectionExtensions: AddRange, which adds the items to a
// collection one by one (an ObservableCollection raises its change for each).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Practices.Prism
{
    public static class CollectionExtensions
    {
        public static Collection<T> AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));
            if (items == null)
                throw new ArgumentNullException(nameof(items));

            foreach (var item in items)
                collection.Add(item);

            return collection;
        }
    }
}
