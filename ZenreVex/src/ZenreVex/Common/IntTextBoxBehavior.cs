/*
 * Attached properties that keep a TextBox's text and an integer Value in step in both directions.
 * Setting Enable to true on a TextBox writes the current Value into its text and subscribes to
 * TextChanged, which pushes each parseable text back into Value. A shared static flag marks that
 * push so ValueChanged does not overwrite the text the user is typing. Text that int.TryParse
 * rejects, such as "" or "12a", leaves Value unchanged.
 */
namespace ZenreVex.Common
{
	using System.Globalization;
	using System.Windows;
	using System.Windows.Controls;

	public class IntTextBoxBehavior
	{
		public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(IntTextBoxBehavior), new PropertyMetadata(false, EnableChanged));
		public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached("Value", typeof(int), typeof(IntTextBoxBehavior), new PropertyMetadata(0, ValueChanged));

		/// <summary>
		/// Static, so one flag covers every TextBox using this behavior; it is true only while a
		/// TextChanged handler is setting Value.
		/// </summary>
		private static bool _userInput;

		public static bool GetEnable(DependencyObject obj)
		{
			return (bool)obj.GetValue(EnableProperty);
		}

		public static void SetEnable(DependencyObject obj, bool value)
		{
			obj.SetValue(EnableProperty, value);
		}

		public static int GetValue(DependencyObject obj)
		{
			return (int)obj.GetValue(ValueProperty);
		}

		public static void SetValue(DependencyObject obj, int value)
		{
			obj.SetValue(ValueProperty, value);
		}

		private static void EnableChanged(DependencyObject a, DependencyPropertyChangedEventArgs b)
		{
			if ((bool)b.NewValue)
			{
				TextBox tb = (TextBox)a;
				tb.Text = GetValue(tb).ToString(CultureInfo.InvariantCulture);
				tb.TextChanged += delegate
				{
					if (int.TryParse(tb.Text, out int result))
					{
						_userInput = true;
						SetValue(tb, result);
						_userInput = false;
					}
				};
			}
		}

		private static void ValueChanged(DependencyObject a, DependencyPropertyChangedEventArgs b)
		{
			// Only values set from code reach this branch, for example SetValue(tb, 42) makes the
			// text "42" with invariant formatting.
			if (!_userInput)
			{
				((TextBox)a).Text = ((int)b.NewValue).ToString(CultureInfo.InvariantCulture);
			}
		}
	}
}
