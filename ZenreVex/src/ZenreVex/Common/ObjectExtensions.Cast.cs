namespace ZenreVex.Common
{
    public partial class ObjectExtensions
    {
        /// <summary>The object as a T (as Common's Cast, for the callers in ZenreVex.Common that name this class).</summary>
        public static T Cast<T>(object value)
        {
            // Delegates to Common's ObjectExtensions, so both names behave the same.
            return global::Common.ObjectExtensions.Cast<T>(value);
        }
    }
}
