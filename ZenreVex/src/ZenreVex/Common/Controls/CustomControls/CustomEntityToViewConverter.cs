/*
 * Turns a bound filter or popup into content for display: a filter builds its own description
 * view, while a popup is wrapped in a logical view and built into a visual tree.
 */
using Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// Converter that builds the view of a filter or a popup entity
    /// </summary>
    public class CustomEntityToViewConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case Filter filter:
                    return filter.GetDescriptionView(true);
                case Popup popup:
                    // The popup is laid out against a fresh player statistics object in profile
                    // preview mode.
                    PopupViewLogical pvl = new PopupViewLogical(popup, new StatisticsViewData { Psd = new PlayerStatisticsData() }, new StatisticsViewContext { IsPopupProfilePreview = true });
                    return ManualTreeHelper.BuildVisualTree(null, pvl, () => false);
                default:
                    // Null gives no content; any other type throws.
                    return value == null ? null : throw new NotSupportedException();
            }
        }
    }
}
