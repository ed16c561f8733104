/*
 * Mouse and focus handlers make the first click on a text box focus it instead of placing the
 * caret, and select all its text whenever a text box gains focus.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public class ClickSelectTextBox : TextBox
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject dependencyObject = e.OriginalSource as UIElement;
            // Walks up the visual tree from the clicked element to the enclosing TextBox; clicks
            // outside any TextBox are ignored.
            while (dependencyObject != null && !(dependencyObject is TextBox))
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);

            if (dependencyObject == null)
                return;

            TextBox textBox = (TextBox)dependencyObject;
            // A box that already has focus keeps normal click handling, so later clicks still
            // position the caret.
            if (textBox.IsKeyboardFocusWithin)
                return;

            textBox.Focus();
            e.Handled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnGotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = e.OriginalSource as TextBox;
            if (textBox == null)
                return;

            textBox.SelectAll();
        }
    }
}
