/*
 * Turns a begin and end date pair into a range label, showing times only for ranges shorter than a
 * day.
 */
using System;
using System.Windows.Data;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
	public class SessionsDateRangeConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values[0] is DateTime && values[1] is DateTime)
			{
				var end = (DateTime)values[1];
				var begin = (DateTime)values[0];
				// An end of DateTime.MaxValue marks an open range and shows the all-time text.
				if (end == DateTime.MaxValue)
					return Properties.Common.AllTime;

				var span = end - begin;

				// For example, 10:00 to 18:30 on one day is 8.5 hours, so both times are shown.
				if (span.TotalHours < 24)
					return string.Format("{0} - {1}", begin.ToString("dd.MM.yyyy H:mm"), end.ToString("dd.MM.yyyy H:mm"));
				else
					return string.Format("{0} - {1}", begin.ToString("dd.MM.yyyy"), end.ToString("dd.MM.yyyy"));
			}
			else
				return null;
		}

		/// <summary>
		/// Binding is one-way only, and converting back throws.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
