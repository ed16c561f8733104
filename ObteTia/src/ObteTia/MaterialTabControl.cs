/*
 * A WPF tab control that underlines the selected tab with a rectangle marker and animates tab
 * changes. Once the control has loaded, each selection change slides the marker to the new tab's
 * layout slot and resizes it to match. With content animation on, the old content fades and slides
 * out before the base selection logic runs, and the new content then slides and fades in. Newly
 * created tabs can grow from zero width or height before the marker moves to them. Drag-and-drop
 * code can move tabs and shift the marker directly through the public helpers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace ObteTia
{
    public class MaterialTabControl : TabControl,
                                        IMaterialItemsControl
    {
        /// <summary>
        /// Backing fields for the styling and animation properties; the static constructor
        /// registers them and sets their defaults.
        /// </summary>
        public static readonly DependencyProperty SelectionSwitchAnimDurationMsProperty;
        public static readonly DependencyProperty SelectionMarkerBrushProperty;
        public static readonly DependencyProperty IsContentSwitchAnimatedProperty;
        public static readonly DependencyProperty HeaderBackgroundBrushProperty;
        public static readonly DependencyProperty ContentBackgroundBrushProperty;
        public static readonly DependencyProperty HeaderSeparatorBrushProperty;
        public static readonly DependencyProperty HeaderCornerRadiusProperty;
        public static readonly DependencyProperty SelectionMarkerSizeProperty;
        public static readonly DependencyProperty EnableTabCreationAnimationProperty;



        /// <summary>
        /// Null until OnApplyTemplate finds a Rectangle named PART_SelectionMarker in the template.
        /// </summary>
        private Rectangle selectionMarker;
        /// <summary>
        /// Looked up from the template on every access, so it returns null when the template has no
        /// ContentPresenter with that name.
        /// </summary>
        private ContentPresenter SelectedContentHost => GetTemplateChild("PART_SelectedContentHost") as ContentPresenter;
        /// <summary>
        /// Length of a full content slide; the fade-out uses half of it (75 ms).
        /// </summary>
        private const int ContentSwitchAnimDurationMs = 150;
        /// <summary>
        /// Starts at 0 and is updated on every selection change, including the ones that skip
        /// animation, so the slide direction is always measured from the last known selection.
        /// </summary>
        private int previousSelectedIndex;
        /// <summary>
        /// Set to true only while MoveItem runs.
        /// </summary>
        private bool moveItem;


        public bool EnableTabCreationAnimation
        {
            get
            { return (bool)GetValue(EnableTabCreationAnimationProperty); }
            set
            { SetValue(EnableTabCreationAnimationProperty, value); }
        }
        public double SelectionMarkerSize
        {
            get
            { return (double)GetValue(SelectionMarkerSizeProperty); }
            set
            { SetValue(SelectionMarkerSizeProperty, value); }
        }
        /// <summary>
        /// Duration in milliseconds of the marker's margin and size animations.
        /// </summary>
        public int SelectionSwitchAnimDurationMs
        {
            get
            { return (int)GetValue(SelectionSwitchAnimDurationMsProperty); }
            set
            { SetValue(SelectionSwitchAnimDurationMsProperty, value); }
        }
        public Brush SelectionMarkerBrush
        {
            get
            { return (Brush)GetValue(SelectionMarkerBrushProperty); }
            set
            { SetValue(SelectionMarkerBrushProperty, value); }
        }
        public bool IsContentSwitchAnimated
        {
            get
            { return (bool)GetValue(IsContentSwitchAnimatedProperty); }
            set
            { SetValue(IsContentSwitchAnimatedProperty, value); }
        }
        public Brush HeaderBackgroundBrush
        {
            get
            { return (Brush)GetValue(HeaderBackgroundBrushProperty); }
            set
            { SetValue(HeaderBackgroundBrushProperty, value); }
        }
        public Brush ContentBackgroundBrush
        {
            get
            { return (Brush)GetValue(ContentBackgroundBrushProperty); }
            set
            { SetValue(ContentBackgroundBrushProperty, value); }
        }
        public Brush HeaderSeparatorBrush
        {
            get
            { return (Brush)GetValue(HeaderSeparatorBrushProperty); }
            set
            { SetValue(HeaderSeparatorBrushProperty, value); }
        }
        public Thickness HeaderCornerRadius
        {
            get
            { return (Thickness)GetValue(HeaderCornerRadiusProperty); }
            set
            { SetValue(HeaderCornerRadiusProperty, value); }
        }


        /// <summary>
        /// Hooking Loaded here defers the selection-changed subscription until the visual tree
        /// exists and the tab items have layout slots.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            Loaded += OnLoaded;
        }

        /// <summary>
        /// Sizes the marker straight to the current tab, without animating, so it appears in place
        /// on first show.
        /// </summary>
        private void OnLoaded(object s, RoutedEventArgs e)
        {
            SelectionChanged += OnSelectionChanged;

            UpdateSelectionMarkerSize();
        }

        /// <summary>
        /// Only the axis along the tab strip is pinned; the marker is then placed by its left or
        /// top margin, and its width or height follows the selected tab.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            selectionMarker = GetTemplateChild("PART_SelectionMarker") as Rectangle;
            if (selectionMarker == null)
                return;

            // Dock.Right matches no case, so the template's alignment is kept.
            switch (TabStripPlacement)
            {
                case Dock.Top:
                case Dock.Bottom:
                    selectionMarker.HorizontalAlignment = HorizontalAlignment.Left;
                    break;
                case Dock.Left:
                    selectionMarker.VerticalAlignment = VerticalAlignment.Top;
                    break;
            }
        }

        /// <summary>
        /// The selected item's container has no layout slot yet, so marker sizing waits for that
        /// container's Loaded event.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            if (object.Equals(item, SelectedItem))
            {
                var tabItem = GetSelectedTabItem();
                tabItem.Loaded += OnSelectedTabItemLoaded;
            }
        }

        /// <summary>
        /// The handler removes itself, so the marker is sized from this path only once per prepared
        /// container.
        /// </summary>
        private void OnSelectedTabItemLoaded(object sender, RoutedEventArgs e)
        {
            UpdateSelectionMarkerSize();
            var tabItem = sender as FrameworkElement;
            tabItem.Loaded -= OnSelectedTabItemLoaded;
        }

        /// <summary>
        /// Overrides the base selection handling so that the content swap can be held back until
        /// the outgoing content has faded. Animation is skipped before load, when it is disabled,
        /// and when there was no previous selection.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            var selectionArgs = e;
            if (!IsLoaded || !IsContentSwitchAnimated || previousSelectedIndex == -1)
            {
                base.OnSelectionChanged(selectionArgs);
                previousSelectedIndex = SelectedIndex;

                return;
            }
            // With nothing selected, there is no incoming content to slide in.
            if (SelectedIndex == -1)
            {
                base.OnSelectionChanged(selectionArgs);
                previousSelectedIndex = SelectedIndex;

                return;
            }

            // Picks the slide direction from the index change. For example, going from tab 1 to
            // tab 3 gives 1 - 3 = -2, so shiftX is 50: the old content moves to -50 (left), and
            // the new content enters from +100 and settles at 0. Going backwards gives the mirror
            // image.
            var shiftX = (1 * (previousSelectedIndex - SelectedIndex)) < 0 ? 50 : -50;

            // The fade-out and the slide-out both last 75 ms, so the content is invisible at the
            // moment it is swapped.
            SelectedContentHost.AnimateOpacity(ContentSwitchAnimDurationMs / 2, 1, 0, new ExponentialEase { EasingMode = EasingMode.EaseIn }, FillBehavior.HoldEnd);
            // base.OnSelectionChanged runs only in the completion callback. Because of this, the
            // visible content and the SelectionChanged event (and with it the marker animation)
            // follow about 75 ms after SelectedIndex has changed.
            AnimateTranslateX(SelectedContentHost, 0, -shiftX, () =>
                                                              {
                                                                  base.OnSelectionChanged(selectionArgs);

                                                                  AnimateTranslateX(SelectedContentHost, 2 * shiftX, 0, time: 150, easingMode: EasingMode.EaseOut);
                                                                  SelectedContentHost.AnimateOpacity(ContentSwitchAnimDurationMs, 0, 1, new ExponentialEase { EasingMode = EasingMode.EaseOut }, FillBehavior.HoldEnd);
                                                              }, 75, EasingMode.EaseOut);

            // Runs right away, not in the callback, so a second change made within the 75 ms is
            // measured from the new index.
            previousSelectedIndex = SelectedIndex;
        }

        /// <summary>
        /// Sets the margin and size directly, with no animation. It returns early if nothing is
        /// selected or the container has not been generated yet.
        /// </summary>
        private void UpdateSelectionMarkerSize()
        {
            if (SelectedItem == null)
                return;

            var tabItem = GetSelectedTabItem();
            if (tabItem == null)
                return;

            // The layout slot is the tab's rectangle within its panel, which gives the marker
            // offset and length along the strip.
            var bounds = LayoutInformation.GetLayoutSlot(tabItem);
            if (TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom)
            {
                selectionMarker.Margin = new Thickness(bounds.Left, 0, 0, 0);
                selectionMarker.Width = bounds.Width;
            }
            else if (TabStripPlacement == Dock.Left)
            {
                selectionMarker.Margin = new Thickness(0, bounds.Top, 0, 0);
                selectionMarker.Height = bounds.Height;
            }
        }

        /// <summary>
        /// Runs after the base selection logic has raised SelectionChanged.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (selectionMarker == null)
                return;

            if (object.Equals(SelectedItem, null) == true)
                return;

            var selectedTabItem = GetSelectedTabItem();
            if (selectedTabItem == null)
                return;

            // An unloaded container is usually a tab that was just added, so its slot is unknown
            // and the marker move waits for Loaded.
            if (!selectedTabItem.IsLoaded)
            {
                // Shifts the new tab by -150 in layout until its Loaded handler runs.
                selectedTabItem.LayoutTransform = new TranslateTransform(-150, 0);
                // During a move, the tab is an existing item being relocated, so only the marker
                // animates; otherwise the tab first grows in and the marker follows when that
                // finishes.
                if (!ItemsControlExentensions.GetIsMovingItem(this))
                {
                    selectedTabItem.Loaded += (s, e1) => AnimateTabCreation(selectedTabItem, () => AnimateSelectionMarker(bounds: default(Rect)));
                }
                else
                {
                    selectedTabItem.Loaded += (s, e1) => AnimateSelectionMarker(bounds: default(Rect));
                }
            }
            else
                AnimateSelectionMarker(bounds: default(Rect));
        }

        /// <summary>
        /// When bounds are omitted, the selected tab's current layout slot is used. The margin
        /// animation uses FillBehavior.Stop, and its Completed handler writes the final margin as
        /// the local value. Because of this, ShiftSelectionMarker and SetSelectionMarkerMargin can
        /// later change the margin without an active animation overriding them.
        /// </summary>
        public void AnimateSelectionMarker(Rect bounds = default(Rect))
        {
            try
            {
                var curBounds = bounds != default(Rect) ? bounds : LayoutInformation.GetLayoutSlot(GetSelectedTabItem());

                // Top and Bottom strips move the marker horizontally; every other placement, Right
                // included, takes the vertical branch.
                if (TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom)
                {
                    var markerAnim = new ThicknessAnimation()
                    {
                        To = new Thickness(curBounds.Left, 0, 0, 0),
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase(){EasingMode = EasingMode.EaseInOut},
                        FillBehavior = FillBehavior.Stop,
                    };
                    markerAnim.Completed += (s, e) => selectionMarker.Margin = new Thickness(curBounds.Left, 0, 0, 0);

                    var sizeAnim = new DoubleAnimation()
                    {
                        To = curBounds.Width,
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase(){EasingMode = EasingMode.EaseInOut}
                    };
                    if (double.IsNaN(selectionMarker.Width))
                        sizeAnim.From = 0;

                    selectionMarker.BeginAnimation(FrameworkElement.MarginProperty, markerAnim);

                    // The size animation starts only when both the target size and the marker's
                    // current size are defined numbers; otherwise only the margin moves.
                    if (!(double.IsNaN(curBounds.Width) || double.IsNaN(selectionMarker.Width)))
                        selectionMarker.BeginAnimation(FrameworkElement.WidthProperty, sizeAnim);
                }
                else
                {
                    var markerAnim = new ThicknessAnimation()
                    {
                        To = new Thickness(0, curBounds.Top, 0, 0),
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase(){EasingMode = EasingMode.EaseInOut},
                        FillBehavior = FillBehavior.Stop,
                    };
                    markerAnim.Completed += (s, e) => selectionMarker.Margin = new Thickness(0, curBounds.Top, 0, 0);

                    var sizeAnim = new DoubleAnimation()
                    {
                        To = curBounds.Height,
                        Duration = TimeSpan.FromMilliseconds(SelectionSwitchAnimDurationMs),
                        EasingFunction = new ExponentialEase(){EasingMode = EasingMode.EaseInOut}
                    };
                    if (double.IsNaN(selectionMarker.Height))
                        sizeAnim.From = 0;

                    selectionMarker.BeginAnimation(FrameworkElement.MarginProperty, markerAnim);

                    if (!(double.IsNaN(curBounds.Height) || double.IsNaN(selectionMarker.Height)))
                        selectionMarker.BeginAnimation(FrameworkElement.HeightProperty, sizeAnim);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Reveals a tab by animating its MaxWidth (or MaxHeight) from 0 up to its measured size
        /// over 300 ms. When the animation is disabled, the callback runs at once and null is
        /// returned. For Dock.Right neither branch runs, so null is returned and the callback is
        /// not invoked.
        /// </summary>
        private AnimationTimeline AnimateTabCreation(TabItem tabItem, Action onCompletedAction = null)
        {
            if (!EnableTabCreationAnimation)
            {
                if (onCompletedAction != null)
                    onCompletedAction();
                return null;
            }

            // Replaces any existing RenderTransform on the tab with an identity translate.
            tabItem.RenderTransform = new TranslateTransform();

            var anim = default(AnimationTimeline);

            if (TabStripPlacement == Dock.Top || TabStripPlacement == Dock.Bottom)
            {
                anim = new DoubleAnimation()
                {
                    From = 0,
                    To = tabItem.ActualWidth,
                    Duration = TimeSpan.FromMilliseconds(300),
                    EasingFunction = new ExponentialEase(){EasingMode = EasingMode.EaseOut},
                    FillBehavior = FillBehavior.Stop
                };
                (anim as DoubleAnimation).Completed += (s, e) =>
                                                       {
                                                           // FillBehavior.Stop returns MaxWidth to its base
                                                           // value, and setting it to infinity lifts the width
                                                           // limit entirely before the callback moves the
                                                           // marker.
                                                           tabItem.MaxWidth = double.PositiveInfinity;
                                                           if (onCompletedAction != null)
                                                               onCompletedAction();
                                                       };
                tabItem.BeginAnimation(FrameworkElement.MaxWidthProperty, (anim as DoubleAnimation));
            }
            else if (TabStripPlacement == Dock.Left)
            {
                anim = new DoubleAnimation()
                {
                    From = 0,
                    To = tabItem.ActualHeight,
                    Duration = TimeSpan.FromMilliseconds(300),
                    EasingFunction = new ExponentialEase(){EasingMode = EasingMode.EaseOut},
                    FillBehavior = FillBehavior.Stop
                };
                (anim as DoubleAnimation).Completed += (s, e) =>
                                                       {
                                                           tabItem.MaxHeight = double.PositiveInfinity;
                                                           if (onCompletedAction != null)
                                                               onCompletedAction();
                                                       };
                tabItem.BeginAnimation(FrameworkElement.MaxHeightProperty, (anim as DoubleAnimation));
            }

            return anim;
        }

        /// <summary>
        /// Returns null when the selected item's container has not been generated or is not a
        /// TabItem.
        /// </summary>
        public TabItem GetSelectedTabItem()
        {
            return ItemContainerGenerator.ContainerFromItem(SelectedItem) as TabItem;
        }

        /// <summary>
        /// Delegates the reorder to the ItemsControlExentensions helper, passing the slot the moved
        /// tab will end in.
        /// </summary>
        public void MoveItem(int fromIndex, int toIndex, Rect finalSlotBounds)
        {
            moveItem = true;
            ItemsControlExentensions.MoveItem(this, fromIndex, toIndex, finalSlotBounds);

            moveItem = false;
        }

        /// <summary>
        /// Moves the marker by a delta from its current margin. Right and bottom are reset to 0,
        /// matching the left/top-only margins used elsewhere.
        /// </summary>
        public void ShiftSelectionMarker(double dx, double dy)
        {
            selectionMarker.Margin = new Thickness(selectionMarker.Margin.Left + dx, selectionMarker.Margin.Top + dy, 0, 0);
        }

        public void SetSelectionMarkerMargin(double left, double top)
        {
            selectionMarker.Margin = new Thickness(left, top, 0, 0);
        }

        /// <summary>
        /// Installs a fresh TranslateTransform that starts at from, replacing any earlier one, so a
        /// new call drops the previous slide's position. A time of 0 means the 150 ms default; the
        /// content switch passes 75 ms for the slide-out and 150 ms for the slide-in.
        /// </summary>
        private void AnimateTranslateX(UIElement element, double from, double to, Action onCompleted = null, int time = 0, EasingMode easingMode = EasingMode.EaseInOut)
        {
            var transform = new TranslateTransform(from, 0);
            element.RenderTransform = transform;

            var anim = new DoubleAnimation(to, TimeSpan.FromMilliseconds(time != 0 ? time : ContentSwitchAnimDurationMs))
            {
                EasingFunction = new ExponentialEase(){EasingMode = easingMode}
            };
            if (onCompleted != null)
                anim.Completed += (s, e) => onCompleted();

            // No FillBehavior is set, so the final X is held after the animation ends.
            transform.BeginAnimation(TranslateTransform.XProperty, anim);
        }

        /// <summary>
        /// Defaults: a 4-unit marker size, tab-creation and content animations both on, a 300 ms
        /// marker animation, a light-gray marker, no header, content or separator brushes, and zero
        /// corner radius.
        /// </summary>
        static MaterialTabControl()
        {
            SelectionMarkerSizeProperty = DependencyProperty.Register("SelectionMarkerSize", typeof (double), typeof (MaterialTabControl), new PropertyMetadata(4d));

            EnableTabCreationAnimationProperty = DependencyProperty.Register("EnableTabCreationAnimation", typeof (bool), typeof (MaterialTabControl), new PropertyMetadata(true));
            SelectionSwitchAnimDurationMsProperty = DependencyProperty.Register("SelectionSwitchAnimDurationMs", typeof (int), typeof (MaterialTabControl), new PropertyMetadata(300));
            SelectionMarkerBrushProperty = DependencyProperty.Register("SelectionMarkerBrush", typeof (Brush), typeof (MaterialTabControl), new PropertyMetadata(Brushes.LightGray));
            IsContentSwitchAnimatedProperty = DependencyProperty.Register("IsContentSwitchAnimated", typeof (bool), typeof (MaterialTabControl), new PropertyMetadata(true));
            HeaderBackgroundBrushProperty = DependencyProperty.Register("HeaderBackgroundBrush", typeof (Brush), typeof (MaterialTabControl), new PropertyMetadata(null));
            ContentBackgroundBrushProperty = DependencyProperty.Register("ContentBackgroundBrush", typeof (Brush), typeof (MaterialTabControl), new PropertyMetadata(null));
            HeaderSeparatorBrushProperty = DependencyProperty.Register("HeaderSeparatorBrush", typeof (Brush), typeof (MaterialTabControl), new PropertyMetadata(null));
            HeaderCornerRadiusProperty = DependencyProperty.Register("HeaderCornerRadius", typeof (Thickness), typeof (MaterialTabControl), new PropertyMetadata(new Thickness()));
        }
    }
}
