using System;

namespace Common
{
    public static class AlsoExtensions
    {
        /// <summary>Runs the action on the object and gives the object back, to wire it up in one expression (as Do).</summary>
        public static T Also<T>(this T value, Action<T> action) => value.Do(action);
    }
}
