/*
 * Attached behavior that keeps a TextBox's text and an attached double Value in step in both
 * directions. Enabling it writes the current Value into the text and subscribes to TextChanged, so
 * each parsable edit is pushed into Value. Each Value change from elsewhere is formatted back into
 * the text, with the extremes shown as infinity signs. A shared flag, set around the write driven
 * by the text, stops OnValueChanged from rewriting the text the user is typing.
 */
namespace ZenreVex.Common
{
	using System.Globalization;
	using System.Windows;
	using System.Windows.Controls;
	using global::Common;

    public class DoubleTextBoxBehavior
    {
        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(DoubleTextBoxBehavior), new PropertyMetadata(false, OnEnableChanged));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.RegisterAttached("Value", typeof(double), typeof(DoubleTextBoxBehavior), new PropertyMetadata(0.0d, OnValueChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        public static double GetValue(DependencyObject obj)
        {
            return (double) obj.GetValue(ValueProperty);
        }

        public static void SetValue(DependencyObject obj, double value)
        {
            obj.SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Set only while the TextChanged handler writes Value, so OnValueChanged can tell the
        /// change came from the text and leave the text alone; being static, it is shared by every
        /// TextBox using this behavior.
        /// </summary>
        private static bool isUpdatingFromText;

        private static void OnEnableChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool)
            {
                if ((bool) e.NewValue == true)
                {
                    TextBox textBox = (TextBox)obj;
                    var v = new {tb = textBox,};
                    // The invariant culture makes the separator a dot whatever the UI culture,
                    // e.g. 2.5 shows as "2.5".
                    textBox.Text = GetValue(v.tb).ToString(CultureInfo.InvariantCulture);
                    v.tb.TextChanged += delegate(object s, TextChangedEventArgs args)
                    {
                        var d = DoubleToStringInfinityConverter.TryParse(v.tb.Text);
                        // Text ending in a dot or comma is left alone, so a half-typed "3." is not
                        // pushed as 3 mid-edit; a parsed value already within IsAlmostEqual's
                        // 0.000001 tolerance of Value is skipped, and unparsable text leaves Value
                        // unchanged.
                        if (!v.tb.Text.Trim().EndsWith(".") && !v.tb.Text.Trim().EndsWith(",") && !(d?.IsAlmostEqual(GetValue(v.tb), 0.000001) == true))
                            if (d.HasValue)
                            {
                                isUpdatingFromText = true;
                                SetValue(v.tb, d.Value);
                                isUpdatingFromText = false;
                            }
                    };
                }
            }
        }

        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (!isUpdatingFromText)
            {
                var tb = (TextBox)obj;
                var value = (double)e.NewValue;

                // Infinities and values within tolerance of double.MaxValue or double.MinValue
                // show as "∞" or "-∞"; anything else uses invariant formatting.
                tb.Text =
                    double.IsPositiveInfinity(value) || value.IsAlmostEqual(double.MaxValue, 0.000001) ? "∞" :
                    double.IsNegativeInfinity(value) || value.IsAlmostEqual(double.MinValue, 0.000001) ? "-∞" :
                    value.ToString(CultureInfo.InvariantCulture);
            }

        }
    }
}
