/*
 * Maps an optional stat value to the color of the first color range whose range contains it, or
 * returns null when there is no value or no range matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public class ColorRangesHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetColor(List<ColorRange> colorRanges, double? statValue)
        {
            if (!statValue.HasValue) return null;
            var colorRange = colorRanges.FirstOrDefault(x => x.Range.Contains(statValue.Value));
            return colorRange?.Color;
        }
    }
}
