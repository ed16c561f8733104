using System.Windows;

namespace ZenreVex.Common
{
    public static partial class UIElementExtensions
    {
        /// <summary>The nearest ancestor of type T of the element (Common's FindParent, for the callers that name this
        /// class).</summary>
        public static T FindParent<T>(this FrameworkElement element) where T : DependencyObject
        {
            // Without global::, Common here would mean ZenreVex.Common, and the call would recurse
            // into this method.
            return global::Common.UIElementExtensions.FindParent<T>(element);
        }
    }
}
