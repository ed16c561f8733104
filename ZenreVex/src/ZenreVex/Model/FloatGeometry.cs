namespace ZenreVex.Model
{
    // The point and rectangle of float coordinates that ModelModule registers with protobuf-net by their fields
    // (X, Y; X, Y, Width, Height), for the saved positions and bounds written in single precision.

    public class FloatBounds
    {
        /// <summary>
        /// Holds a position only; FloatRectangle adds the size.
        /// </summary>
        public float X;

        public float Y;
    }

    public class FloatRectangle
    {
        public float X;

        public float Y;

        public float Width;

        public float Height;
    }
}
