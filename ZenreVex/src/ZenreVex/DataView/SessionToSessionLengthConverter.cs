/*
 * Formats a session view model's duration as hours and minutes for display.
 */
using System;
using System.Globalization;
using Common;

namespace ZenreVex.DataView
{
	public class SessionToSessionLengthConverter
		: MarkupConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var session = (CashSessionViewModel)value;

			var length = session.DateEnds - session.DateStarts;

			// Hours are truncated to whole hours and seconds are dropped, so 2h 35m gives "2h 35m"
			// and 45 minutes gives "45m".
			if ((int)length.TotalHours > 0)
				return string.Format("{0}h {1}m", (int)length.TotalHours, length.Minutes);
			else
				return string.Format("{0}m", length.Minutes);
		}
	}
}
