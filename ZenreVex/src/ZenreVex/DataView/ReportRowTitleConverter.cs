using System;
using System.Globalization;
using System.Windows.Data;

namespace ZenreVex.DataView
{
    /// <summary>
    /// It has the same API as other converters, but in fact it performs convertation based on the interface.
    /// </summary>
    public class ReportRowTitleConverter : IMultiValueConverter
    {
        /// <summary>
        /// values[0] is the value to title and values[1] should be an IReportRowTitleConverter.
        /// With anything else there, or a converter that refuses the value, the title is
        /// values[0].ToString().
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(values[1] is IReportRowTitleConverter)) return values[0].ToString();
            var converter = (IReportRowTitleConverter) values[1];
            if (converter.CanConvert(values[0])) return converter.Convert(values[0]);
            return values[0].ToString();
        }

        /// <summary>
        /// One-way only: titles are never turned back into values.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
