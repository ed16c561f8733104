/*
 * Shows null as the localized DoesntMatter text and other values through ToString, turning that
 * text back into null on the way back.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Common;
using C = ZenreVex.Properties.Common;

namespace ZenreVex.Common
{
    public class NullToDoesntMatterConverter : MarkupConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return C.DoesntMatter;

            return value.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value, including edited text, is returned unchanged rather than parsed.
            if (value is string && Equals(value, C.DoesntMatter))
                return null;

            return value;
        }
    }
}
