/*
 * Converts hue, saturation and value to RGB with the chroma and offset method, and builds a list
 * of fully saturated colours around the hue circle.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public static class ColorHelper
    {
        /// <summary>
        /// Color of a hue (degrees), saturation and value (0..1)
        /// </summary>
        public static Color ConvertHsvToRgb(double h, double s, double v)
        {
            // This wraps any hue into 0..360, so -30 becomes -30 + 360 = 330.
            h = ((h % 360) + 360) % 360;
            var c = v * s;
            // For h = 90, s = 1 and v = 1: c = 1, x = 1 - |1.5 - 1| = 0.5 and m = 0, which gives
            // (128, 255, 0).
            var x = c * (1 - Math.Abs(h / 60 % 2 - 1));
            var m = v - c;

            double r, g, b;
            if (h < 60) { r = c; g = x; b = 0; }
            else if (h < 120) { r = x; g = c; b = 0; }
            else if (h < 180) { r = 0; g = c; b = x; }
            else if (h < 240) { r = 0; g = x; b = c; }
            else if (h < 300) { r = x; g = 0; b = c; }
            else { r = c; g = 0; b = x; }

            return Color.FromRgb(ToByte(r + m), ToByte(g + m), ToByte(b + m));
        }

        /// <summary>
        /// Fully saturated colors around the hue circle, from red back to red
        /// </summary>
        public static List<Color> GenerateHsvSpectrum()
        {
            var colors = new List<Color>();
            // The hues 0, 12, ... 360 give 31 colours, and the last one is red again, the same as
            // the first.
            for (var hue = 0; hue <= 360; hue += 12)
                colors.Add(ConvertHsvToRgb(hue, 1, 1));
            return colors;
        }

        private static byte ToByte(double value)
        {
            // Clamping keeps rounding drift outside 0..1 from wrapping around when cast to a byte.
            return (byte)Math.Round(Math.Max(0, Math.Min(1, value)) * 255);
        }
    }
}
