/*
 * Maps a filter container to its filter's simple description view, returning null when the value
 * is not a container or no filter is found for its id.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Markup;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class FilterContainerToDescriptionConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IFilterContainer filterContainer))
                return null;

            var filter = filterContainer.FilterId.GetFilter();

            return filter?.GetDescriptionView(true);
        }
    }
}
