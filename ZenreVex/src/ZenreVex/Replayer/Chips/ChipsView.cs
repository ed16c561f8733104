/*
 * Draws a list of chip heaps as a row of bottom-aligned columns, one per heap. Setting Chips or
 * ChipWidth rebuilds every picture from scratch, and nothing is drawn until both a list and a
 * positive width are set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ZenreVex.Replayer.Chips
{
    /// <summary>Draws heaps of chips side by side, each heap a column of chip pictures from the bottom up.</summary>
    public class ChipsView : StackPanel
    {
        /// <summary>How far a chip lies above the one under it, in chip widths.</summary>
        private const double ChipStepInWidths = 0.12;

        private List<List<ReplayerChip>> _chips;
        private double _chipWidth;

        public ChipsView()
        {
            Orientation = Orientation.Horizontal;
            VerticalAlignment = VerticalAlignment.Bottom;
        }

        public double ChipWidth
        {
            get => _chipWidth;
            set
            {
                _chipWidth = value;
                Build();
            }
        }

        public List<List<ReplayerChip>> Chips
        {
            get => _chips;
            set
            {
                _chips = value;
                Build();
            }
        }

        private void Build()
        {
            // Cleared first so that a rebuild with no chips or a zero width leaves the view empty
            // instead of keeping the old heaps.
            Children.Clear();
            if (_chips == null || _chipWidth <= 0)
                return;

            foreach (List<ReplayerChip> heap in _chips)
            {
                var column = new Grid { Width = _chipWidth, VerticalAlignment = VerticalAlignment.Bottom };
                for (int i = 0; i < heap.Count; i++)
                {
                    // Each chip is raised i × 0.12 chip widths from the column's bottom, so it
                    // overlaps the chips under it: at width 40, the third chip (i = 2) sits 9.6
                    // above the bottom.
                    column.Children.Add(new Image
                    {
                        Source = new BitmapImage(new Uri(heap[i].FileName, UriKind.RelativeOrAbsolute)),
                        Width = _chipWidth,
                        VerticalAlignment = VerticalAlignment.Bottom,
                        Margin = new Thickness(0, 0, 0, i * _chipWidth * ChipStepInWidths)
                    });
                }
                Children.Add(column);
            }
        }
    }
}
