/*
 * Draws a small 13-by-13 preflop grid preview for the settings view model that arrives as
 * DataContext. When the DataContext is set, the control rebuilds itself and hooks the view model,
 * both colour-range lists and every colour range in them, so any property, collection, range or
 * colour change runs UpdateDiagram again. UpdateDiagram reads per-cell counts from raise and call,
 * turns them into two averages and per-cell index lists, and hands one render record per non-empty
 * cell to a single renderer child, topped by a foreground rectangle.
 */
using ZenreVex.Common;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using ZenreVex.DataView;
using ZenreVex.Model;
using Common;
using ZenreVex.Poker;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace ZenreVex.Config
{
    public class ConfigPreflopDiagramPreviewView : SimpleGrid
    {
        private PreflopDiagramSize _diagramSize;
        /// <summary>
        /// Static, so every preview instance shares one brush cache; it is passed to each renderer
        /// built in UpdateDiagram.
        /// </summary>
        public static BrushCache PreflopDiagramBrushCache = new BrushCache();

        /// <summary>
        /// Render records for the current picture; cleared and refilled on every rebuild, and the
        /// same list instance is handed to the renderer.
        /// </summary>
        private List<PreflopDiagramCellRenderData> Cells = new List<PreflopDiagramCellRenderData>();
        /// <summary>
        /// Both flags default to true and have no change callback, so a new value only shows up at
        /// the next rebuild, where it is copied into each cell record.
        /// </summary>
        public static readonly DependencyProperty IsDoubleDiagramProperty = DependencyProperty.Register(
            "IsDoubleDiagram", typeof(bool), typeof(ConfigPreflopDiagramPreviewView), new PropertyMetadata(true));
        public static readonly DependencyProperty IsRaiseDiagramProperty = DependencyProperty.Register(
            "IsRaiseDiagram", typeof(bool), typeof(ConfigPreflopDiagramPreviewView), new PropertyMetadata(true));
        public bool IsDoubleDiagram
        {
            get { return (bool)GetValue(IsDoubleDiagramProperty); }
            set { SetValue(IsDoubleDiagramProperty, value); }
        }
        public bool IsRaiseDiagram
        {
            get { return (bool)GetValue(IsRaiseDiagramProperty); }
            set { SetValue(IsRaiseDiagramProperty, value); }
        }

        /// <summary>
        /// Per-cell counts indexed [i][j] with i and j from 0 to 12; a cell is drawn when either of
        /// its two counts is above zero.
        /// </summary>
        private int[][] raise;// ReSharper disable once InconsistentNaming
        private int[][] call;

        private ConfigPreflopDiagramViewModel ViewModel => DataContext.Cast<ConfigPreflopDiagramViewModel>();
        /// <summary>
        /// Sizes the control as an Edge by Edge square and hooks DataContextChanged, which does the
        /// first build once a view model is assigned.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            DataContextChanged += OnDataContextChanged;
            Width = _diagramSize.Edge;
            Height = _diagramSize.Edge;
            Background = PreflopDiagramBrushProvider.GetBackgroundBrush(_diagramSize.Id);
        }

        /// <summary>
        /// The picture is rebuilt before the hooks are added. Union merges both lists with default
        /// equality, so a colour range present in both is hooked only once here.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateDiagram();
            ViewModel.PropertyChanged += OnPropertyChanged;
            ViewModel.CallColorRanges.Items.Union(ViewModel.RaiseColorRanges.Items).ForEach(OnColorRangeCreated);
            ViewModel.CallColorRanges.Items.CollectionChanged += CallColorRangesOnCollectionChanged;
            ViewModel.RaiseColorRanges.Items.CollectionChanged += RaiseColorRangesOnCollectionChanged;
        }

        /// <summary>
        /// Hooks the three sources of change on one colour range (its own properties, its range and
        /// its colour picker), each of which triggers a full rebuild.
        /// </summary>
        private void OnColorRangeCreated(ColorRangeViewModel colorRange)
        {
            colorRange.PropertyChanged += ColorRangeOnPropertyChanged;
            colorRange.Range.PropertyChanged += RangeOnPropertyChanged;
            colorRange.ColorPicker.SelectedColorChanged += ColorPickerOnSelectedColorChanged;
        }

        /// <summary>
        /// Rebuilds the whole picture from scratch: old children and records are dropped, then the
        /// renderer and the overlay are added again.
        /// </summary>
        private void UpdateDiagram()
        {
            var model = ViewModel.GetModel();
            Children.Clear();
            Cells.Clear();
            int count = 0;
            int count2 = 0;
            double all = 0;
            double all2 = 0;

            // First pass: for each non-empty cell, count divided by that cell's weight is summed,
            // call counts into all and raise counts into all2, with count and count2 tracking how
            // many cells contributed.
            for (int i = 0; i < 13; i++)
            {
                for (int j = 0; j < 13; j++)
                {
                    var raiseCount = raise[i][j];
                    var callCount = call[i][j];
                    if (raiseCount > 0)
                    {
                        // The weight is looked up at 13 * j + i, while the cell id below is i * 13
                        // + j; for i = 1, j = 0 the weight index is 1 and the cell id is 13.
                        all2 += (double)raiseCount / PreflopDiagramHelper.GetCellWeight(13 * j + i); count2++;
                    }

                    if (callCount > 0)
                    {
                        all += (double)callCount / PreflopDiagramHelper.GetCellWeight(13 * j + i); count++;
                    }
                }
            }

            // Averages of count over weight; if no cell of a kind is non-empty, 0 / 0 in double
            // gives NaN.
            var raiseWeight = all / count;
            var callWeight = all2 / count2;

            for (int i = 0; i < 13; i++)
            {
                for (int j = 0; j < 13; j++)
                {
                    var raiseCount = raise[i][j];
                    var callCount = call[i][j];

                    // Lists 0 to count - 1, so a count of 3 gives [0, 1, 2].
                    var raiseIndices = new List<int>();
                    for (var k = 0; k < raiseCount; k++)
                        raiseIndices.Add(k);

                    var callIndices = new List<int>();
                    for (var k = 0; k < callCount; k++)
                        callIndices.Add(k);

                    if (raiseCount > 0 || callCount > 0)
                    {
                        // The id i * 13 + j runs from 0 to 168, so it fits in a byte.
                        Cells.Add(new PreflopDiagramCellRenderData(
                                               (byte)(i * 13 + j),
                                               raiseIndices,
                                               callIndices,
                                               raiseWeight,
                                               callWeight,
                                               IsRaiseDiagram,
                                               default(NicknameRoom),
                                               IsDoubleDiagram,
                                               _diagramSize,
                                               model
                                               ));
                    }
                }
            }

            // Each grid square is Edge / 13 wide, so an Edge of 260 gives 20-unit squares.
            Children.Add(new PreflopDiagramDataRendered(Cells, _diagramSize.Edge / 13d,
                PreflopDiagramBrushCache, _diagramSize));
            // Added after the renderer so it draws on top; it ignores hit testing, so mouse input
            // passes through to the cells underneath.
            Children.Add(new Rectangle
            {
                Fill = PreflopDiagramBrushProvider.GetForegroundBrush(_diagramSize.Id),
                IsHitTestVisible = false
            });
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateDiagram();
        }

        /// <summary>
        /// Rebuilds, then hooks only added items; for events without new items, such as removals,
        /// NewItems is null and nothing more is done.
        /// </summary>
        private void CallColorRangesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDiagram();

            if (e.NewItems == null) return;

            foreach (var item in e.NewItems)
            {
                OnColorRangeCreated(item.Cast<ColorRangeViewModel>());
            }
        }

        private void RaiseColorRangesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDiagram();

            if (e.NewItems == null) return;

            foreach (var item in e.NewItems)
            {
                OnColorRangeCreated(item.Cast<ColorRangeViewModel>());
            }
        }

        /// <summary>
        /// These three handlers, like OnPropertyChanged, ignore the event details and rebuild the
        /// entire diagram.
        /// </summary>
        private void ColorRangeOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateDiagram();
        }

        private void RangeOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateDiagram();
        }

        private void ColorPickerOnSelectedColorChanged(string value)
        {
            UpdateDiagram();
        }
    }
}
