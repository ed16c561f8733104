using System.Collections.Generic;
using System.Windows.Media;

namespace Common
{
    /// <summary>Frozen brushes made once per colour text ("#rrggbb", "#aarrggbb" or a colour name), for views drawn often.</summary>
    public class BrushCache
    {
        public static readonly BrushCache Default = new BrushCache();

        private readonly Dictionary<string, SolidColorBrush> brushes = new Dictionary<string, SolidColorBrush>();

        /// <summary>The brush of the colour; null for no colour.</summary>
        public SolidColorBrush GetBrush(string color)
        {
            if (string.IsNullOrWhiteSpace(color)) return null;
            lock (brushes)
            {
                if (!brushes.TryGetValue(color, out var brush))
                {
                    brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color.Trim()));
                    brush.Freeze();
                    brushes[color] = brush;
                }
                return brush;
            }
        }
    }
}
