namespace ZenreVex.Common
{
    /// <summary>
    /// Change of an element's position and size while it is dragged or resized
    /// </summary>
    public partial class DeltaSize
    {
        /// <summary>
        /// Takes the four values as given, with no check of sign or range.
        /// </summary>
        public DeltaSize(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
