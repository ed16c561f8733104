/*
 * Formats a TimeSpan as whole hours and minutes.
 */
using System;
using System.Globalization;
using Common;

namespace ZenreVex.DataView
{
	public class TimeSpanToLengthInHoursConverter
		: MarkupConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var span = (TimeSpan)value;

			// One day, 2 hours and 5 minutes gives TotalHours 26, shown as "26h 5m".
			if ((int)span.TotalHours > 0)
				return string.Format("{0}h {1}m", (int)span.TotalHours, span.Minutes);
			else
				return string.Format("{0}m", span.Minutes);
		}
	}
}
