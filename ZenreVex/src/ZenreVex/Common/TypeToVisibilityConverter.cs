/*
 * Visibility converter that shows an element only when the bound value's runtime type matches Type
 * exactly, or also derives from it when IncludeSubtypes is set.
 */
using System;
using System.Globalization;
using System.Windows;
using Common;

namespace ZenreVex.Common
{
    public class TypeToVisibilityConverter : MarkupConverter
    {
        Type type;
        bool includeSubtypes;
        public Type Type {
            get { return type; }
            set {type = value;}
        }

        public bool IncludeSubtypes {
            get { return includeSubtypes; }
            set { includeSubtypes = value; }
        }

        public override object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // A null value has no runtime type, so it always collapses.
            if (value == null)
                return Visibility.Collapsed;

            if (value.GetType() == Type)
                return Visibility.Visible;

            // Example: with Type set to Base and IncludeSubtypes true, a Derived value is shown;
            // with IncludeSubtypes false, the same value collapses.
            if(includeSubtypes)
                if (value.GetType().IsSubclassOf(Type))
                    return Visibility.Visible;

            return Visibility.Collapsed;
        }
    }
}
