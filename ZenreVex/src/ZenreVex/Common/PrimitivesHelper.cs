/*
 * Builds filled right triangles as WPF Polygons inside an edge-by-edge square whose origin is at
 * the top left.
 */
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZenreVex.Common
{
    public class PrimitivesHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Polygon CreateTriangleDown(double edge, Brush fill)
        {
            // Corners (0,0), (edge,edge) and (0,edge) put the right angle at the bottom left, with
            // the hypotenuse from top left to bottom right; edge 10 gives (0,0), (10,10) and
            // (0,10).
            return new Polygon
            {
                Points = new PointCollection
                {
                    new System.Windows.Point(0, 0),
                    new System.Windows.Point(edge, edge),
                    new System.Windows.Point(0, edge)
                },
                Fill = fill
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Polygon CreateTriangleUp(double edge, Brush fill)
        {
            // Corners (0,0), (edge,0) and (edge,edge) put the right angle at the top right, across
            // the same diagonal, so the two triangles together fill the square.
            return new Polygon
            {
                Points = new PointCollection
                {
                    new System.Windows.Point(0, 0),
                    new System.Windows.Point(edge, 0),
                    new System.Windows.Point(edge, edge)
                },
                Fill = fill
            };
        }
    }
}
