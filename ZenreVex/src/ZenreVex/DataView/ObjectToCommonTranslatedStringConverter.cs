/*
 * Turns a bound value into display text by looking up its ToString() result in the Common
 * resources, falling back to that raw string when the lookup yields null.
 */
using System;
using System.Globalization;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    public class ObjectToCommonTranslatedStringConverter : global::Common.MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            return global::Common.PropertiesHelper<ZenreVex.Properties.Common>.FindValue(value.ToString()) ?? value.ToString();
        }
    }
}
