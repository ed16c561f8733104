namespace ZenreVex.Common
{
    /// <summary>
    /// The program's own clipboard: what was copied or cut in an editor (tree items, cells, stat pages...)
    /// until it is pasted
    /// </summary>
    public static class Buffer
    {
        /// <summary>
        /// One lock guards every read and write of the single stored item.
        /// </summary>
        private static readonly object _lock = new object();
        private static object _data;

        /// <summary>
        /// Replaces whatever was stored. Null empties it, since HasData then returns false for
        /// every T.
        /// </summary>
        public static void SetData(object data)
        {
            lock (_lock)
                _data = data;
        }

        /// <summary>
        /// The copied data when it is a T, else default(T)
        /// </summary>
        public static T GetData<T>()
        {
            lock (_lock)
                return _data is T data ? data : default(T);
        }

        /// <summary>
        /// Whether what was copied is a T (what a paste of a T can take)
        /// </summary>
        public static bool HasData<T>()
        {
            lock (_lock)
                return _data is T;
        }
    }
}
