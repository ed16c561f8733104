using System.Collections.Generic;

namespace Common
{
    /// <summary>A set of the latest items: adding past MaxCount drops the oldest ones (a table's recent game numbers).</summary>
    public class ExpirableHashSet<T>
    {
        private readonly HashSet<T> items = new HashSet<T>();
        private readonly Queue<T> order = new Queue<T>();

        public ExpirableHashSet(int maxCount = 1000)
        {
            MaxCount = maxCount;
        }

        public int MaxCount { get; }

        public int Count => items.Count;

        public bool Contains(T item) => items.Contains(item);

        /// <summary>Adds the item (when new), then drops the oldest items beyond MaxCount.</summary>
        public void AddExpirable(T item)
        {
            if (!items.Add(item))
                return;

            order.Enqueue(item);
            while (order.Count > MaxCount)
                items.Remove(order.Dequeue());
        }
    }
}
