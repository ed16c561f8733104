using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class PreflopDiagramBackgroundView
    {
        /// <summary>
        /// The 13x13 cells behind a preflop diagram of the size given: pairs on the diagonal, suited hands above it,
        /// offsuit ones below, each in the settings' colour, apart by a pixel when the size keeps a margin.
        /// </summary>
        public PreflopDiagramBackgroundView(PreflopDiagramSize size)
        {
            // 13 equal rows and columns, one per rank.
            for (int i = 0; i < 13; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition());
                RowDefinitions.Add(new RowDefinition());
            }

            // Half a pixel on every side, so neighbouring cells end up 1 px apart.
            double margin = size.MarginBetwwenCells ? 0.5 : 0;
            for (int y = 0; y < 13; y++)
            {
                for (int x = 0; x < 13; x++)
                {
                    // The brushes are read from the settings on first use.
                    var cell = new Rectangle { Fill = getBackground(x, y), Margin = new Thickness(margin) };
                    SetColumn(cell, x);
                    SetRow(cell, y);
                    Children.Add(cell);
                }
            }
        }
    }
}
