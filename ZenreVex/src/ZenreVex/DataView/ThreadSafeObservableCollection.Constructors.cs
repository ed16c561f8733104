using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataView
{
    public partial class ThreadSafeObservableCollection<T>
    {
        /// <summary>
        /// An empty collection.
        /// </summary>
        public ThreadSafeObservableCollection()
        {
        }

        /// <summary>The collection holding the items given (none for null).</summary>
        public ThreadSafeObservableCollection(IEnumerable<T> items) : base(items ?? Enumerable.Empty<T>())
        {
        }
    }
}
