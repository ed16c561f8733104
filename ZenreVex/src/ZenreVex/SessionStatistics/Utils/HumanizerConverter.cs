/*
 * WPF converter that builds a localized "create" caption from the type of the bound value.
 */
using Common;
using ZenreVex.Properties;
using System;
using System.Globalization;

namespace ZenreVex.SessionStatistics.Utils
{
    /// <summary>
    /// Возвращает подпись создания с локализованным названием типа сущности.
    /// </summary>
    class HumanizerConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null binding value yields null, so no caption is shown.
            if (value == null)
                return null;

            // Takes the first generic argument of the value's type: for a value of type X<Report>,
            // it reads Properties.Common.Report and puts the Create text in front of it. A
            // non-generic value has no generic arguments, so the index throws.
            return $"{Properties.Common.Create} {typeof(Properties.Common).GetProperty(value.GetType().GetGenericArguments()[0].Name).GetValue(null)}";
        }
    }
}
