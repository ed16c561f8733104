/*
 * Editor window with a resizable entity tree panel. Once loaded, it finds a Thumb named
 * PART_EntitiesTreeThumb in its content and resizes the PART_EntitiesTree element as that thumb is
 * dragged. The non-generic base class holds the default and minimum widths that every T shares.
 */
using Common;
using ObteTia;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ZenreVex.Common
{
    public class MultiEntityEditorWindow<T> : MultiEntityEditorWindow where T : MultiEntity
    {
        /// <summary>
        /// Defaults to EntitiesTreeDefaulWidth (250); the drag handler does not read or write it.
        /// </summary>
        public static readonly DependencyProperty TreePanelWidthProperty = DependencyProperty.Register(
            nameof(TreePanelWidth), typeof(double), typeof(MultiEntityEditorWindow<T>), new PropertyMetadata(EntitiesTreeDefaulWidth));

        public Thumb EntitiesTreeThumb => (Thumb)Content.Cast<FrameworkElement>().FindChild("PART_EntitiesTreeThumb");
        public FrameworkElement EntitiesTree => Content.Cast<FrameworkElement>().FindChild("PART_EntitiesTree");

        public double TreePanelWidth
        {
            get => (double)GetValue(TreePanelWidthProperty);
            set => SetValue(TreePanelWidthProperty, value);
        }

        public MultiEntityEditorWindow()
        {
            Loaded += Window_Loaded;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            EntitiesTreeThumb.DragDelta += OnFiltersTreeDragDelta;
        }

        void OnFiltersTreeDragDelta(object sender, DragDeltaEventArgs e)
        {
            var panel = this.EntitiesTree;
            // MaxWidth follows the drag but never drops below 250; from 250, a drag of +40 gives
            // 290, and a drag of -100 gives max(250, 150) = 250.
            panel.MaxWidth = Math.Max(EntitiesTreeDefaulWidth, panel.MaxWidth + e.HorizontalChange);
            // A NaN (auto) width leaves the width to layout, so only MaxWidth changes.
            if (double.IsNaN(panel.Width))
                return;
            // The width is clamped between 150 and MaxWidth; with Width 200 and MaxWidth 290, +40
            // gives 240 and -80 gives max(150, 120) = 150.
            panel.Width = Math.Max(EntitiesTreeMinWidth, Math.Min(panel.MaxWidth, panel.Width + e.HorizontalChange));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }
    }

    public class MultiEntityEditorWindow : MaterialWindow
    {
        public static double EntitiesTreeDefaulWidth => 250;
        public static double EntitiesTreeMinWidth => 150;

        
    }
}
