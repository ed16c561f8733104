/*
 * Attached property that, once set to a non-null IKeyboardScope on a UIElement, makes the element
 * focusable, gives it keyboard focus when a mouse button is pressed on it, and passes key presses
 * to the scope. The scope is read again on each key press, so the object currently attached is the
 * one that receives keys.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZenreVex.Common {
	public class KeyboardScopeHelper {
		public static readonly DependencyProperty KeyboardScopeProperty = DependencyProperty.RegisterAttached("KeyboardScope", typeof(IKeyboardScope), typeof(KeyboardScopeHelper), new PropertyMetadata(null, KeyboardScopeChanged));

		public static IKeyboardScope GetKeyboardScope(DependencyObject obj) {
			return (IKeyboardScope)obj.GetValue(KeyboardScopeProperty);
		}

		public static void SetKeyboardScope(DependencyObject obj, IKeyboardScope value) {
			obj.SetValue(KeyboardScopeProperty, value);
		}

		/// <summary>
		/// Holds the last mouse event acted on, so a press that bubbles through nested scoped
		/// elements focuses only the first element that sees it.
		/// </summary>
		private static MouseButtonEventArgs pressEvent;

		private static void KeyboardScopeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (e.NewValue != null) {
				var el = (UIElement)d;

				el.Focusable = true;

				el.MouseDown += (s, e1) => {
					if (e1 != pressEvent) {
						pressEvent = e1;
						Keyboard.Focus(el);
					}
				};

				el.KeyDown += (s, e1) => {
					if (e1.Handled)
						return;

					// Keys typed into a TextBox stay with the text box.
					if (e1.OriginalSource is TextBox)
						return;

					// A true result from the scope marks the key as handled, which stops further
					// routing.
					if (GetKeyboardScope(el).OnKeyPressed(e1))
						e1.Handled = true;
				};
			}
		}
	}
}
