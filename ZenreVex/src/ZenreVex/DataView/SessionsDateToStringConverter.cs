/*
 * Displays any bound value through its own ToString, ignoring the culture argument.
 */
using System;
using System.Globalization;
using Common;

namespace ZenreVex.DataView
{
	public class SessionsDateToStringConverter
		: MarkupConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value.ToString();
		}		
	}
}
