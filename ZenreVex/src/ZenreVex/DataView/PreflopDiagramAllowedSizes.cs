/*
 * Holds the fixed set of preflop diagram cell sizes, each with an edge length and its display
 * options, and answers lookups by id, smallest and largest size, stepping to the neighbouring
 * size, and snapping an arbitrary edge to the closest allowed one. The static constructor orders
 * the list by Edge, so list position matches size order, which GetMinSize and both stepping
 * methods depend on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// static class contains valid cells edges.
    /// </summary>
    public static class PreflopDiagramAllowedSizes
    {
        /// <summary>
        /// Id is the stable key for a size, while list position follows Edge; the ids are not in
        /// edge order (8 sits between 2 and 3, and 9 is last).
        /// </summary>
        public static List<PreflopDiagramSize> Sizes = new List<PreflopDiagramSize>
        {
            new PreflopDiagramSize { Id = 1, Edge = 26, ShowCardMarkers = false, ShowGridLines = true, MarginBetwwenCells = false},
            new PreflopDiagramSize { Id = 2, Edge = 52, ShowCardMarkers = false, ShowGridLines = true, MarginBetwwenCells = false},
            new PreflopDiagramSize { Id = 8, Edge = 78, ShowCardMarkers = false, ShowGridLines = true, MarginBetwwenCells = false, CornerRadius = 4},
            new PreflopDiagramSize { Id = 3, Edge = 104, ShowCardMarkers = true, ShowGridLines = true},
            new PreflopDiagramSize { Id = 4, Edge = 156, ShowCardMarkers = true, ShowGridLines = false},
            new PreflopDiagramSize { Id = 5, Edge = 208, ShowCardMarkers = false, ShowGridLines = false, ShowCellAbbreviations = true, CellAbbrFontSize = 9  },
            new PreflopDiagramSize { Id = 6, Edge = 312, ShowCardMarkers = false, ShowGridLines = false, ShowCellAbbreviations = true, CellAbbrFontSize = 14, CornerRadius = 3  },
            new PreflopDiagramSize { Id = 7, Edge = 390, ShowCardMarkers = false, ShowGridLines = false, ShowCellAbbreviations = true, CellAbbrFontSize = 14, AbbreviationFontWeight = FontWeights.SemiBold, ShowHandsCounts = true, CornerRadius = 4},
            new PreflopDiagramSize { Id = 9, Edge = 468, ShowCardMarkers = false, ShowGridLines = false, ShowCellAbbreviations = true, CellAbbrFontSize = 19, AbbreviationFontWeight = FontWeights.SemiBold, HandsCountFontSizeReduced = 12, ShowHandsCounts = true, CornerRadius = 5}
        };

        static PreflopDiagramAllowedSizes()
        {
            Sizes.SortBy(x => x.Edge);
        }

        public static PreflopDiagramSize GetPreflopDiagramSize(int id)
        {
            // Returns null when no entry has the given id.
            return Sizes.FirstOrDefault(x => x.Id == id);
        }

        public static PreflopDiagramSize GetMaxSize()
        {
            return Sizes.WithMaxValue(x => x.Edge);
        }

        public static PreflopDiagramSize GetMinSize()
        {
            // Depends on the static constructor having ordered the list by Edge.
            return Sizes[0];
        }

        public static PreflopDiagramSize GetNextSizeByEdge(double edge)
        {
            // An edge with no matching entry gives FindIndex -1, so the index becomes 0 and the
            // smallest size is returned; for example, 104 is at index 3, giving 156, and 468 gives
            // 9, which is past the end, so null.
            var index = Sizes.FindIndex(x => x.Edge.IsAlmostEqual(edge)) + 1;
            if (index >= Sizes.Count)
                return null;
            return Sizes[index];
        }

        public static PreflopDiagramSize GetPreviosSizeByEdge(double edge)
        {
            // An edge with no match gives -2 and returns null, as does the smallest edge: 26 gives
            // -1.
            var index = Sizes.FindIndex(x => x.Edge.IsAlmostEqual(edge)) - 1;
            if (index < 0)
                return null;
            return Sizes[index];
        }

        public static PreflopDiagramSize GetNearestSize(double edge)
        {
            // Picks the size whose edge is closest to the given edge; for example, 100 is 4 away
            // from 104 and 22 away from 78, so 104 wins.
            return Sizes.WithMinValue(x => Math.Abs(edge - x.Edge));
        }
    }
}
