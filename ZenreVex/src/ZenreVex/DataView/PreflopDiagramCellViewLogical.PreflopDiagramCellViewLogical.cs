/*
 * Builds the WPF visual for one preflop diagram cell. GetRootView makes an empty square Grid of
 * _cellSize, and PopulateRootView fills it, so it must receive that Grid or at least a Panel. A
 * raise-only or call-only cell gets a single full-size rectangle in its color. Any other cell gets
 * two triangles, one in the raise color and one in the call color. When the diagram's
 * ShowHandsCounts is on, the sizes of RaiseHands and CallHands are drawn as numbers over the
 * shapes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class PreflopDiagramCellViewLogical : FrameworkElementLogical
    {
        public bool IsDoubleCell;
        public bool IsRaiseOnlyCell;
        public bool IsCallOnlyCell;
        public string CallColor;
        public string RaiseColor;
        /// <summary>
        /// Supplies ShowHandsCounts and Edge; triangle size is Edge / 13, so an Edge of 390 gives
        /// triangles of size 30.
        /// </summary>
        private readonly PreflopDiagramSize _diagramSize;
        private const string REDColor = "Red";
        private const string PINKColor = "Pink";
        private List<int> _raiseHands;
        private List<int> _callHands;
        private NicknameRoom _player;

        public List<int> RaiseHands { get => _raiseHands; set => _raiseHands = value; }
        public List<int> CallHands { get => _callHands; set => _callHands = value; }
        public NicknameRoom Player { get => _player; set => _player = value; }

        private double _cellSize;

        public string CallOppsBrush;
        public string RaiseOppsBrush;

        public double OppsFontSize;
        public string CallOppsString;
        public string RaiseOppsString;
        public double RaiseOppsFontSize;
        public double CallOppsFontSize;

        public override FrameworkElement GetRootView()
        {
            // Clipping hides anything drawn outside the cell square, such as the ellipse, whose
            // negative margin pushes it 2 units past the left and bottom edges.
            if (IsDoubleCell)
                return new Grid { Width = _cellSize, Height = _cellSize, ClipToBounds = true };
            else
                return new Grid { Width = _cellSize, Height = _cellSize };
        }

        public override void PopulateRootView(FrameworkElement rootView)
        {
            // Raise-only is checked first, so a cell flagged both raise-only and call-only draws
            // as raise-only; a cell with neither flag falls through to the split layout.
            if (IsRaiseOnlyCell)
            {
                (rootView as Panel).Children.Add(new Rectangle
                {
                    Fill = RaiseColor.ToBrush(),
                    StrokeThickness = 0,
                    Width = _cellSize,
                    Height = _cellSize
                });

                if (_diagramSize.ShowHandsCounts)
                {
                    (rootView as Panel).Children.Add(CreateTextBlock(RaiseHands.Count, RaiseColor));
                }

                return;
            }

            if (IsCallOnlyCell)
            {
                (rootView as Panel).Children.Add(new Rectangle
                {
                    Fill = CallColor.ToBrush(),
                    StrokeThickness = 0,
                    Width = _cellSize,
                    Height = _cellSize
                });

                if (_diagramSize.ShowHandsCounts)
                {
                    (rootView as Panel).Children.Add(CreateTextBlock(CallHands.Count, CallColor));
                }

                return;
            }
            else
            {
                // The `as` cast gives null if rootView is not a Grid, so the split layout relies
                // on the Grid from GetRootView.
                Grid grid = rootView as Grid;

                // Two equal star-sized columns split the cell width in half.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                // Converted once and reused for both the up triangle and the count ellipse.
                Brush callBrush = CallColor.ToBrush();

                (rootView as Panel).Children.Add(PrimitivesHelper.CreateTriangleDown(_diagramSize.Edge / 13, RaiseColor.ToBrush()).SetGridSpan(2, 1));
                (rootView as Panel).Children.Add(PrimitivesHelper.CreateTriangleUp(_diagramSize.Edge / 13, callBrush).SetGridSpan(2, 1));

                if (_diagramSize.ShowHandsCounts)
                {
                    // For a 30-unit cell this is 15 × 1.2 = 18, a circle slightly wider than half
                    // the cell.
                    double actionsCellMargin = _cellSize / 2 * 1.2;

                    (rootView as Panel).Children.Add(new Ellipse
                    {
                        Width = actionsCellMargin,
                        Height = actionsCellMargin,
                        Fill = callBrush,
                        StrokeThickness = 0,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Bottom,
                        Margin = new Thickness(-2, 0, 0, -2)
                    }.SetRowAndColumn(1, 0));

                    (rootView as Panel).Children.Add(CreateTextBlock(RaiseHands.Count, RaiseColor));
                    (rootView as Panel).Children.Add(CreateTextBlock(CallHands.Count, CallColor).SetRowAndColumn(1, 0));
                }
            }
        }

        /// <summary>
        /// Both count styles share this bottom-centred, 11-point text, lifted 3 units off the
        /// bottom edge, with a foreground derived from the same color string as the shape behind
        /// it.
        /// </summary>
        private TextBlock CreateTextBlock(int handsCount, string color)
        {
            // Invariant culture keeps the digits the same whatever the user's locale.
            return new TextBlock
            {
                FontSize = 11,
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 0, 3),
                FontFamily = FontProvider.Arial,
                Foreground = color.ToContrastBrush(),
                Text = handsCount.ToString(CultureInfo.InvariantCulture)
            };
        }
    }
}
