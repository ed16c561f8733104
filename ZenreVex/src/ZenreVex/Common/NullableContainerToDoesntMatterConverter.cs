/*
 * Converts values for display so that nulls appear as the localized DoesntMatter text and
 * everything else travels wrapped in a NullableContainer; ConvertBack unwraps the container or
 * maps the text back to null.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Common;
using C = ZenreVex.Properties.Common;

namespace ZenreVex.Common
{
    public class NullContainerToDoesntMatterConverter : MarkupConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var container = value as NullableContainer;
            if (value is NullableContainer)
            {
                if (container.IsNull)
                    return C.DoesntMatter;
                return value;
            }

            // A raw value is wrapped first, so the IsNull check works the same way on both paths.
            container = new NullableContainer(value);

            return container.IsNull ? C.DoesntMatter : container;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string && Equals(value, C.DoesntMatter))
                return null;

            var val = value as NullableContainer;
            if (value is NullableContainer)
            {
                return val.Value;
            }

            // A value that is neither the text nor a container converts back to null.
            return null;
        }
    }
}
