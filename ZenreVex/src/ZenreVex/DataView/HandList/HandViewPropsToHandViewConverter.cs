/*
 * Converts a bound HandViewProps into a fresh HandView built from it, for use as a markup
 * converter.
 */
using System;
using System.Globalization;
using Common;

namespace ZenreVex.DataView.HandList
{
    public class HandViewPropsToHandViewConverter : MarkupConverter
    {
        public bool DisplayDatePlayed { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A direct cast: a value of another type throws, while null passes through and yields
            // null.
            HandViewProps handViewProps = (HandViewProps)value;

            if (handViewProps != null)
            {
                return new HandView(handViewProps)
                {
                };
            }

            return null;
        }
    }
}
