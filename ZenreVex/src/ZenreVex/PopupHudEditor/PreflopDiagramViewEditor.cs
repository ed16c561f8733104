/*
 * Draws a square preflop diagram for the size named by SizeId, with a size-specific background, an
 * optional foreground layer and adorners. All of these are rebuilt whenever SizeId changes or the
 * control loads.
 */
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using System.Windows;
using System.Windows.Shapes;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public class PreflopDiagramViewEditor : System.Windows.Controls.Grid
    {
        #region Dependency Properties

        public static readonly DependencyProperty SizeIdProperty =
            DependencyProperty.Register("SizeId", typeof(int), typeof(PreflopDiagramViewEditor),
                new PropertyMetadata(6, SizeIdPropertyChanged));

        public int SizeId
        {
            get { return (int) GetValue(SizeIdProperty); }
            set { SetValue(SizeIdProperty, value); }
        }

        #endregion

        public void ReloadData()
        {
            // Clearing first keeps repeated reloads from stacking old layers.
            Children.Clear();

            PreflopDiagramSize size = PreflopDiagramAllowedSizes.GetPreflopDiagramSize(SizeId);
            Background = PreflopDiagramBrushProvider.GetBackgroundBrush(SizeId);
            Width = size.Edge;
            Height = size.Edge;

            var foregroundBrush = PreflopDiagramBrushProvider.GetForegroundBrush(SizeId);
            if (foregroundBrush != null)
            {
                // Added before SetAdorners runs, so any children that call adds come later in the
                // grid and draw above this layer.
                this.Add(new Rectangle {Fill = foregroundBrush}, 0, 0, rowSpan: 14, columnSpan: 14);
            }

            PreflopDiagramHelper.SetAdorners(this, size);
        }

        private static void SizeIdPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs args)
        {
            (d as PreflopDiagramViewEditor).ReloadData();
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            // The SizeId callback fires only on a change, so a diagram left at the default size is
            // first drawn here, on load.
            Loaded += (s, args) => ReloadData();
            DragDropController.SetIsDropTarget(this, true);
        }
    }
}
