/*
 * Binding converter that turns a badge id into a rendered badge view. An id that does not resolve
 * gets a dim gray square placeholder whose side is the configured badge size.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.PopupHudEditor
{
    public class BadgeIdToBadgeViewConvter : MarkupConverter
    {
        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value is unboxed straight to int, so any other value type throws an
            // InvalidCastException.
            var badge = ((int) value).GetEntity<Badge>();
            if (badge != null)
            {
                return new BadgeViewLogical(badge)
                    .GetRootView();
            }

            return new Border()
            {
                Background = Brushes.DimGray,
                Width = ConfigDataViewGeneral.I.BadgesSize,
                Height = ConfigDataViewGeneral.I.BadgesSize
            };
        }
    }
}
