/*
 * Holds a mutable pair of integer width and height values.
 */
namespace ZenreVex.Common
{
    public class IntSize
    {
        public int Width;
        public int Height;
    }
}
