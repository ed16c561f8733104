/*
 * Builds, positions and caches frozen WPF shapes for the raise and call parts of diagram cells.
 * There are three static dictionaries. Each maps a truncated Size.Edge to a 169-slot array indexed
 * by Row*13+Column. Each Get method looks up or adds the array for the size and returns the stored
 * shape. If the slot is empty, it first creates the shape, translates it to the cell's position
 * and freezes it. Shapes are built once per size and position and shared from then on.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    public class PreflopDiagramGeomertiesCache
    {
        /// <summary>
        /// Raise triangles keyed by (int)Size.Edge; each array has one slot per grid position.
        /// </summary>
        public static Dictionary<int, Geometry[]> RaiseTriangles = new Dictionary<int, Geometry[]>();

        public static Dictionary<int, Geometry[]> CallTriangles = new Dictionary<int, Geometry[]>();

        public static  Dictionary<int, Geometry[]> CallTringlesWithEllipse = new Dictionary<int, Geometry[]>();

        public static Geometry GetRaiseTriangle(PreflopDiagramCellRenderData cell)
        { var geometryIndex = cell.Row * 13 + cell.Column;
            Geometry[] gemetries;
            // The key is Size.Edge but the shape is built from cell.CellEdge, so a shape stored
            // for one key is reused for any later cell with that key and position.
            if (!RaiseTriangles.TryGetValue((int) cell.Size.Edge, out gemetries))
            {
                gemetries = new Geometry[169];
                RaiseTriangles.Add((int)cell.Size.Edge, gemetries);
            }
            var geometry = gemetries[geometryIndex];
            // An empty slot means no shape has been built for this position at this size yet.
            if (geometry == null)
            {
                geometry = CreateRaiseTriangle(cell.CellEdge, cell.Column, cell.Row);
                gemetries[geometryIndex] = geometry;
            }

            return geometry;
        }

        public static Geometry GetCallTriangle(PreflopDiagramCellRenderData cell)
        {
            var geometryIndex = cell.Row * 13 + cell.Column;
            Geometry[] gemetries;
            if (!CallTriangles.TryGetValue((int)cell.Size.Edge, out gemetries))
            {
                gemetries = new Geometry[169];
                CallTriangles.Add((int)cell.Size.Edge, gemetries);
            }
            var geometry = gemetries[geometryIndex];
            if (geometry == null)
            {
                geometry = CreateCallTriangle(cell.CellEdge, cell.Column, cell.Row);
                gemetries[geometryIndex] = geometry;
            }

            return geometry;
        }

        public static Geometry GetCallTriangleWithEllipse(PreflopDiagramCellRenderData cell)
        {
            var geometryIndex = cell.Row * 13 + cell.Column;
            Geometry[] gemetries;
            if (!CallTringlesWithEllipse.TryGetValue((int)cell.Size.Edge, out gemetries))
            {
                gemetries = new Geometry[169];
                CallTringlesWithEllipse.Add((int)cell.Size.Edge, gemetries);
            }
            var geometry = gemetries[geometryIndex];
            if (geometry == null)
            {
                geometry = CreateCallWithEllipseGeometry(cell.CellEdge, cell.Column, cell.Row);
                gemetries[geometryIndex] = geometry;
            }

            return geometry;
        }

        /// <summary>
        /// Closed triangle (0,0), (0,e), (e,e): the lower-left half of the cell below its main
        /// diagonal.
        /// </summary>
        public static Geometry CreateRaiseTriangle(double cellEdge, int column, int row)
        {
            var segmentsrt = new LineSegment[]
            {
                new LineSegment(new Point(0, cellEdge), true),
                new LineSegment(new Point(cellEdge, cellEdge), true)
            };
            var pathGeometryrt = new PathGeometry(new PathFigure[]
            {
                new PathFigure(new Point(0, 0), segmentsrt, true)
            });
            // Translate has to run before Freeze, because a frozen geometry's Transform can no
            // longer be set.
            Translate(pathGeometryrt, cellEdge, column, row);
            // Freezing makes the shape unmodifiable so one instance can be shared by every render.
            pathGeometryrt.Freeze();
            return pathGeometryrt;
        }

        /// <summary>
        /// Closed triangle (0,0), (e,0), (e,e): the upper-right half, sharing the diagonal with the
        /// raise triangle.
        /// </summary>
        public static  Geometry CreateCallTriangle(double cellEdge, int column, int row)
        {
            var segmentsct = new LineSegment[]
            {
                new LineSegment(new Point(cellEdge, 0), true),
                new LineSegment(new Point(cellEdge, cellEdge), true)
            };
            var pathGeometryct = new PathGeometry(new PathFigure[]
            {
                new PathFigure(new Point(0, 0), segmentsct, true)
            });
            Translate(pathGeometryct, cellEdge, column, row);
            pathGeometryct.Freeze();
            return pathGeometryct;
        }

        public static  Geometry CreateCallWithEllipseGeometry(double cellEdge, int column, int row)
        {
            // With cellEdge 30 the radius is 10 and the circle is centered at (25,25), spanning 15
            // to 35 on both axes.
            var radius = cellEdge / 3;
            var ellipseGeometry = new EllipseGeometry(
                new Point(cellEdge / 2 + radius, cellEdge / 2 + radius),
                    radius, radius);
            var rectagnleGeometry = new RectangleGeometry(new Rect(cellEdge / 2, cellEdge / 2, cellEdge / 2, cellEdge / 2));
            // Clipping the circle to the lower-right quadrant (15 to 30 on both axes for cellEdge
            // 30) keeps the bulge inside the cell.
            var combinedGeometry = new CombinedGeometry(GeometryCombineMode.Intersect, ellipseGeometry, rectagnleGeometry);
            // The triangle is built at column 0, row 0 so that only the combined shape is moved,
            // once, by the translate below.
            var combinedGeometry2 = new CombinedGeometry(GeometryCombineMode.Union, combinedGeometry, CreateCallTriangle(cellEdge, 0, 0));
            Translate(combinedGeometry2, cellEdge, column, row);
            combinedGeometry2.Freeze();
            return combinedGeometry2;
        }

        /// <summary>
        /// Replaces any existing Transform with an offset of cellEdge per column and row, so column
        /// 3 at edge 30 shifts x by 90. The same instance is returned.
        /// </summary>
        public static Geometry Translate(Geometry geo, double cellEdge, int column, int row)
        {
            geo.Transform = new TranslateTransform(cellEdge * column, cellEdge * row);
            return geo;
        }
    }
}
