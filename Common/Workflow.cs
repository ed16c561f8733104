using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Events;

namespace Common
{
    /// <summary>
    /// The service locator of the program: modules register their services here at start, the rest takes them by type.
    /// </summary>
    public static class Workflow
    {
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        private static readonly object sync = new object();

        /// <summary>The program's event aggregator (the one given to <see cref="CommonModule.Initialize"/>, if any).</summary>
        public static IEventAggregator EventAggregator { get; internal set; } = new EventAggregator();

        /// <summary>Registers the instance that <see cref="Get{T}"/> gives for T from now on.</summary>
        public static T RegisterInstance<T>(T instance)
        {
            lock (sync) instances[typeof(T)] = instance;
            return instance;
        }

        /// <summary>The instance registered for T; when there is none and T can be created, one made by its
        /// parameterless constructor, which is kept and given from then on; otherwise default(T).</summary>
        public static T Get<T>()
        {
            lock (sync)
            {
                if (instances.TryGetValue(typeof(T), out var existing)) return (T)existing;
                var type = typeof(T);
                if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return default(T);
                if (!type.IsValueType && type.GetConstructor(Type.EmptyTypes) == null) return default(T);
                var created = (T)Activator.CreateInstance(type);
                instances[type] = created;
                return created;
            }
        }

        /// <summary>The instance registered for T; throws when none was registered.</summary>
        public static T GetOrThrow<T>()
        {
            lock (sync)
            {
                if (instances.TryGetValue(typeof(T), out var existing) && existing != null) return (T)existing;
            }
            throw new InvalidOperationException($"No instance of {typeof(T).FullName} is registered in the workflow.");
        }

        /// <summary>Whether an instance of T is registered (or was created by <see cref="Get{T}"/>).</summary>
        public static bool IsInitialized<T>()
        {
            lock (sync) return instances.TryGetValue(typeof(T), out var existing) && existing != null;
        }
    }
}
