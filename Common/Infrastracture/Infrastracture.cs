/*
 * Holds two small WPF helpers. UIContentElementAdapter wraps either a UIElement or a
 * ContentElement and routes handler and event calls to whichever one it was built with.
 * StringSplitter cuts text into its non-empty pieces, reusing one list across calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Common.Infrastracture
{
    public delegate void MouseHoverEventHandler(object sender, RoutedEventArgs e);

    /// <summary>One face for a UIElement or a ContentElement, for the handlers that serve both.</summary>
    public class UIContentElementAdapter
    {
        /// <summary>
        /// Exactly one of these two is set, depending on the constructor used; every method tests
        /// uiElement first.
        /// </summary>
        private readonly UIElement uiElement;
        private readonly ContentElement contentElement;

        public UIContentElementAdapter(UIElement element)
        {
            uiElement = element ?? throw new ArgumentNullException(nameof(element));
        }

        public UIContentElementAdapter(ContentElement element)
        {
            contentElement = element ?? throw new ArgumentNullException(nameof(element));
        }

        /// <summary>
        /// The cast makes both operands of ?? a DependencyObject, so either element can be
        /// returned.
        /// </summary>
        public DependencyObject Element => (DependencyObject)uiElement ?? contentElement;

        public void AddPreviewMouseDown(MouseButtonEventHandler handler)
        {
            if (uiElement != null) uiElement.PreviewMouseDown += handler;
            else contentElement.PreviewMouseDown += handler;
        }

        public void RemovePreviewMouseDown(MouseButtonEventHandler handler)
        {
            if (uiElement != null) uiElement.PreviewMouseDown -= handler;
            else contentElement.PreviewMouseDown -= handler;
        }

        public void RaiseEvent(RoutedEventArgs e)
        {
            if (uiElement != null) uiElement.RaiseEvent(e);
            else contentElement.RaiseEvent(e);
        }
    }

    /// <summary>Splits texts into their non-empty lines in one list kept between calls (one splitter per thread):
    /// the list given back is valid until the next Split.</summary>
    public class StringSplitter
    {
        /// <summary>
        /// Cleared and refilled by each Split, so callers must copy it before the next call.
        /// </summary>
        private readonly List<string> parts;

        public StringSplitter(int capacity)
        {
            parts = new List<string>(capacity);
        }

        public List<string> Split(string text, char separator)
        {
            parts.Clear();
            var start = 0;
            // Running i up to text.Length flushes the piece after the last separator.
            for (var i = 0; i <= text.Length; i++)
            {
                if (i < text.Length && text[i] != separator) continue;
                var end = i;
                // With '\n' a trailing '\r' is dropped: "a\r\n\r\nb" gives "a" and "b", because
                // the blank "\r" line becomes empty.
                if (separator == '\n' && end > start && text[end - 1] == '\r') end--;
                // Empty pieces, such as those between two adjacent separators, are skipped.
                if (end > start) parts.Add(text.Substring(start, end - start));
                start = i + 1;
            }
            return parts;
        }
    }
}
