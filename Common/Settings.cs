using System;
using System.Collections.Concurrent;

namespace Common
{
    /// <summary>The settings objects (single-file objects), each loaded once from its file and then shared.</summary>
    public static class Settings
    {
        private static readonly ConcurrentDictionary<Type, object> instances = new ConcurrentDictionary<Type, object>();

        /// <summary>The settings of type T: the saved ones, or the defaults when none were saved.</summary>
        public static T GetInstance<T>() where T : SingleFileObject<T>, new()
        {
            return (T)instances.GetOrAdd(typeof(T), _ => new T().Load());
        }
    }
}
