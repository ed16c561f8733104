/*
 * Turns a display-options view model into a description view for a tooltip, or into the text
 * "Locked" when the second bound value reports its display options as hidden.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using ZenreVex.Common;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.DataView
{
    public class DisplayOptionsToDescriptionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other type in values[1], or a false flag, falls through to casting values[0],
            // which throws if it is not a DisplayOptionsViewModel.
            if(values[1] is IHasIsDisplayOptionsHidden hasIsDisplayOptionsHidden && hasIsDisplayOptionsHidden.IsDisplayOptionsHidden)
                return "Locked";

            return new DisplayOptionsDescriptionView { DisplayOptionsVeiwModel = (DisplayOptionsViewModel) values[0] };
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
