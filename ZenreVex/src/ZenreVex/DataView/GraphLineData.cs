/*
 * Holds a list of points and a bounding rectangle as plain public fields, with no logic.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.DataView
{
    public class GraphLineData
    {
        public Rect Borders;
        public List<Point> Points;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GraphLineData()
        {
        }
    }
}
