/*
 * Turns an integer into display text, showing "none" for zero; for example 12 becomes "12", while
 * non-integer values pass through unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using Common;
using ZenreVex;

namespace ZenreVex.PopupHudEditor
{
	public class NicknameMaxLengthConverter : MarkupConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is int == false)
				return value;

			if ((int)value == 0)
				return "none";

			return value.ToString();
		}
	}
}
