/*
 * Holds four edge distances, given in the left, top, right, bottom order of a WPF Thickness.
 */
namespace ZenreVex.Common
{
    public partial class SerializableThickness
    {
        public SerializableThickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
