using System.Windows;

namespace ZenreVex.Common
{
    public static class ThicknessHelper
    {
        /// <summary>
        /// Thickness of 1 on each edge that has a border, 0 on the others
        /// </summary>
        public static Thickness Create(bool left, bool top, bool right, bool bottom)
        {
            return new Thickness(left ? 1 : 0, top ? 1 : 0, right ? 1 : 0, bottom ? 1 : 0);
        }

        public static Thickness Multiply(this Thickness thickness, double value)
        {
            return new Thickness(thickness.Left * value, thickness.Top * value, thickness.Right * value, thickness.Bottom * value);
        }
    }
}
