/*
 * Chooses the background brush for a preflop grid cell from its row and column. Brushes are built
 * from ConfigPreflopDiagram on first access and then cached in the instance, so config changes
 * made later do not reach an existing view.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
    public partial class PreflopDiagramBackgroundView : Grid
    {
        private Brush suitBackground_;
        private Brush offsuitBackground_;
        private Brush pairBackground_;

        private Brush suitBackground { get { return suitBackground_ ?? (suitBackground_ = ConfigPreflopDiagram.I.SuitBackground.ToBrush()); } }
        private Brush offsuitBackground { get { return offsuitBackground_ ?? (offsuitBackground_ = ConfigPreflopDiagram.I.OffsuitBackground.ToBrush()); } }
        private Brush pairBackground { get { return pairBackground_ ?? (pairBackground_ = ConfigPreflopDiagram.I.SuitBackground.ToBrush()); } }


        /// <summary>
        /// Diagonal cells (x == y) are pairs, cells with x &gt; y are suited, and the rest are
        /// offsuit; for example, (3,1) gets the suited brush and (1,3) the offsuit one.
        /// </summary>
        private Brush getBackground(int x, int y)
        {
            return x == y ? pairBackground
                        : x > y ? suitBackground
                                : offsuitBackground;
        }
    }
}
