using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Common
{
    /// <summary>A list of the latest items, newest first: inserting refreshes it, dropping the items beyond
    /// MaxCount (the oldest ones, at its end).</summary>
    [Serializable]
    [ProtoContract]
    public class ExpirableList<T> : List<T>
    {
        public int MaxCount { get; } = 5;

        public void InsertAndRefresh(int index, T item)
        {
            Insert(index, item);
            if (Count > MaxCount)
                RemoveRange(MaxCount, Count - MaxCount);
        }
    }
}
