/*
 * Binding converter that shows an element when the bound value is non-null and hides it otherwise.
 */
namespace ZenreVex.Common
{
	using System;
	using System.Globalization;
	using System.Windows;
	using global::Common;

	public class NullToHiddenConverter : MarkupConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (value != null) ? Visibility.Visible : Visibility.Hidden;
		}
	}
}
