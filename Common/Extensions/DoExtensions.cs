using System;

namespace Common
{
    public static class DoExtensions
    {
        /// <summary>Runs the action on the object and gives the object back, to change a copy in one expression.</summary>
        public static T Do<T>(this T value, Action<T> action)
        {
            action(value);
            return value;
        }
    }
}
