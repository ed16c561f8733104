/*
 * Provides two attached properties for TextBox. SelectParentItemOnClick makes a click inside the
 * box select the ListBoxItem that contains it. IsSelecetedAndFocused selects all text and focuses
 * the box, waiting for Loaded when needed. It then resets itself to false when focus leaves, so
 * setting it to true again runs the callback anew.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Common
{
    public class TextBoxHelper
    {
        public static readonly DependencyProperty SelectParentItemOnClickProperty =
            DependencyProperty.RegisterAttached("SelectParentItemOnClick", typeof(bool), typeof(TextBoxHelper),
                new PropertyMetadata(false, (obj, args) =>
                {
                    // Setting false does nothing here; only a change to true wires up the click
                    // handler.
                    if (!(bool)args.NewValue)
                        return;

                    var textBox = (TextBox)obj;
                    // The ancestor is looked up once, when the property turns true; if no
                    // ListBoxItem contains the box at that moment, later clicks change nothing.
                    var parentListBoxItem = textBox.FindParent<ListBoxItem>();
                    // The tunneling preview event reaches the box before the TextBox handles the
                    // mouse-down itself.
                    textBox.PreviewMouseLeftButtonDown += (s, e1) =>
                    {
                        if (parentListBoxItem != null)
                        {
                            parentListBoxItem.IsSelected = true;
                        }
                    };
                }));

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool GetSelectParentItemOnClick(DependencyObject obj)
        {
            return (bool)obj.GetValue(SelectParentItemOnClickProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetSelectParentItemOnClick(DependencyObject obj, bool value)
        {
            obj.SetValue(SelectParentItemOnClickProperty, value);
        }

        public static readonly DependencyProperty IsSelecetedAndFocusedProperty =
            DependencyProperty.RegisterAttached("IsSelecetedAndFocused", typeof(bool), typeof(TextBoxHelper),
                new PropertyMetadata(false, (obj, args) =>
                {
                    var tb = (TextBox)obj;

                    if ((bool)args.NewValue)
                    {
                        // A box that is not loaded yet defers the work to its first Loaded event.
                        if (!tb.IsLoaded)
                        {
                            tb.Loaded += LoadedHandler;
                            return;
                        }

                        tb.SelectAll();
                        tb.Focus();
                        tb.LostFocus += LostFocusHandler;
                    }
                }));

        [MethodImpl(MethodImplOptions.NoInlining)]
		private static void LoadedHandler (object sender, RoutedEventArgs e)
        {
            var tb = (TextBox)sender;

            // Unsubscribes at once so the handler runs for a single load, and rechecks the
            // property because it may have been cleared before loading.
            tb.Loaded -= LoadedHandler;

            if (GetIsSelecetedAndFocused(tb))
            {
                tb.SelectAll();
                tb.Focus();
                tb.LostFocus += LostFocusHandler;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		private static void LostFocusHandler(object sender, RoutedEventArgs e)
        {
            var tb = (TextBox)sender;

            // we don't need this event any longer
            tb.LostFocus -= LostFocusHandler;

            // Resetting to false lets a later true run the change callback again, since that
            // callback fires only when the value changes.
            SetIsSelecetedAndFocused(tb, false);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsSelecetedAndFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsSelecetedAndFocusedProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetIsSelecetedAndFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSelecetedAndFocusedProperty, value);
        }
    }
}
