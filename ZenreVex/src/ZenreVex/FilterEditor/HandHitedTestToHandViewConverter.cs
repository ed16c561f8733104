/*
 * Builds a HandView for a HandHitedTest binding value, from its hand with the hit player set as
 * the view's player.
 */
using System;
using Common;
using ZenreVex.DataView;

namespace ZenreVex.FilterEditor
{
    public class HandHitedTestToHandViewConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a HandHitedTest throws here.
            var v = (HandHitedTest)value;
            return new HandView(HandViewProps.Create(v.Hand).Player(v.HitedPlayer).Build());
        }
    }
}
