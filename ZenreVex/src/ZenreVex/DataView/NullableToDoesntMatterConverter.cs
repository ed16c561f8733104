using System;
using System.Globalization;
using ZenreVex.Properties;

namespace ZenreVex.DataView
{
    /// <summary>
    /// It is used to hack lack of possibility to change value bonded to DataGridComboBoxColumn.
    /// It assumes that there is a "DoesntMatter" element in a list instead of NULL.
    /// </summary>
    public class NullableToDoesntMatterConverter : global::Common.MarkupConverter
    {
        /// <summary>
        /// Null shows as the DoesntMatter item, so the combo box has an entry to select for it.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return ZenreVex.Properties.Common.DoesntMatter;
            return value;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Choosing DoesntMatter writes null back. Any other item goes back unchanged.
            if(object.Equals(value, ZenreVex.Properties.Common.DoesntMatter)) return null;
            return value;
        }
    }
}
