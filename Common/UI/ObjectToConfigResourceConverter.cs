using System;
using System.Globalization;
using System.Windows.Data;

namespace Common
{
    /// <summary>Shows a value (an enum member, mostly) by the string of that name in the resources TResources,
    /// or by its own text when they have none.</summary>
    public class ObjectToConfigResourceConverter<TResources> : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            return PropertiesHelper<TResources>.FindValue(value.ToString()) ?? value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
