/*
 * Turns a bool array of preflop cells into a comma-separated list of abbreviations for the set
 * entries, or into null when no entry is set.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Common
{
    public class PreflopRangeToStringConverter : MarkupConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var arr = (bool[])value;

            string result = null;

            for (var i = 0; i < arr.Length; i++)
            {
                if (!arr[i])
                    continue;

                // Each set entry appends its abbreviation plus a comma, so the string ends with a
                // comma before CutLastChar runs.
                result += DataView.PreflopDiagramHelper.ToPreflopCellAbbr(i) + ",";
            }

            if (result == null)
                return null;

            return result.CutLastChar();
        }
    }
}
