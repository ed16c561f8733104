/*
 * Converts a FilterActionTypes value into the matching localized caption from the FilterEditor
 * resources.
 */
using System;
using System.Globalization;
using Common;
using ZenreVex.Properties;

namespace ZenreVex.FilterEditor
{
    public class FilterActionTypeConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed FilterActionTypes; a null or a value of another type fails
            // on this cast before any case is tested.
            switch ((FilterActionTypes) value)
            {
                case FilterActionTypes.PlayerBets:
                    return Properties.FilterEditor.PlayerBets;
                case FilterActionTypes.PlayerCalls:
                    return Properties.FilterEditor.PlayerCalls;
                case FilterActionTypes.PlayerRaises:
                    return Properties.FilterEditor.PlayerRaises;
                case FilterActionTypes.PlayerFolds:
                    return Properties.FilterEditor.PlayerFolds;
                case FilterActionTypes.PlayerChecks:
                    return Properties.FilterEditor.PlayerChecks;
                case FilterActionTypes.VillainBets:
                    return Properties.FilterEditor.VillainBets;
                case FilterActionTypes.VillainCalls:
                    return Properties.FilterEditor.VillainCalls;
                case FilterActionTypes.VillainChecks:
                    return Properties.FilterEditor.VillainChecks;
                case FilterActionTypes.VillainFolds:
                    return Properties.FilterEditor.VillainFolds;
                case FilterActionTypes.VillainRaises:
                    return Properties.FilterEditor.VillainRaises;
                // Each of the ten player and villain actions above has a caption. Any other value
                // throws NotImplementedException, so a newly added enum member needs its own case
                // here.
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
