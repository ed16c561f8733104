using System;
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	/// <summary>
	/// Converts an hour number into "hh:00" text.
	/// </summary>
	public class DatetimeHourConverter : MarkupConverter
	{
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only an int is formatted, so 7 gives "07:00"; any other value, null included, passes
			// through unchanged.
			if (value is int)
				return $"{((int)value).ToString("00")}:00";

			return value;
		}
	}
}
