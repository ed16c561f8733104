/*
 * Binding converter that casts the bound value to Rooms and returns its FullName() text; any value
 * that is not a boxed Rooms makes the cast throw.
 */
using System;
using System.Globalization;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Common {
    public class RoomToFullNameConverter : MarkupConverter {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return ((Rooms)value).FullName();
        }
    }
}
