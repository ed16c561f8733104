/*
 * Draws a click ripple over its content. OnInitialized builds a clipping Border that holds an
 * Ellipse, then hooks left-button press and release handlers on an event source: a named element,
 * else the templated parent, else the control itself. On press, the ellipse is placed at the
 * pointer, scaled from 1 to AnimationScale and faded from 1 to 0.5. On release, it fades to 0. The
 * same transform and ellipse fields are reused by every press, so each new press restarts the
 * animations on them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace ObteTia
{
    public class InkEffectControl : Decorator
    {
        /// <summary>
        /// Created in OnInitialized and shared by both handlers; they are null until initialization
        /// runs.
        /// </summary>
        private Ellipse _ellipse;
        private TranslateTransform _translateTransform;
        private ScaleTransform _scaleTransform;
        private Border _border;

        public static readonly DependencyProperty EnableInkEffectProperty = DependencyProperty.Register(
            "EnableInkEffect", typeof(bool), typeof(InkEffectControl), new PropertyMetadata(true));

        /// <summary>
        /// Read only once, in OnInitialized, and resolved with FindName, so changing it later does
        /// not move the handlers.
        /// </summary>
        public static readonly DependencyProperty MouseEventsProviderNameProperty = DependencyProperty.Register(
            "MouseEventsProviderName", typeof(string), typeof(InkEffectControl),
            new PropertyMetadata(default(string)));

        /// <summary>
        /// Inherited, so an ancestor that sets it to false turns off handler wiring for every
        /// InkEffectControl below it.
        /// </summary>
        public static readonly DependencyProperty AllowInkEffectProperty = DependencyProperty.RegisterAttached(
            "AllowInkEffect", typeof(bool), typeof(InkEffectControl),
            new FrameworkPropertyMetadata(true) { Inherits = true });

        public static readonly DependencyProperty InkBrushProperty = DependencyProperty.Register(
            "InkBrush", typeof(Brush), typeof(InkEffectControl), new PropertyMetadata(Brushes.Black));

        /// <summary>
        /// Unscaled ellipse diameter; values under 0.01, including the default 0, make the press
        /// handler compute a size instead.
        /// </summary>
        public static readonly DependencyProperty InitialInkSizeProperty = DependencyProperty.Register(
            "InitialInkSize", typeof(double), typeof(InkEffectControl), new PropertyMetadata(0.0));

        /// <summary>
        /// Final scale factor, so the largest ripple diameter is the base size times this value.
        /// </summary>
        public static readonly DependencyProperty AnimationScaleProperty = DependencyProperty.Register(
            "AnimationScale", typeof(double), typeof(InkEffectControl), new PropertyMetadata(20.0));

        /// <summary>
        /// Length of the grow-and-fade animation on press; the fade on release lasts 1.5 times
        /// this.
        /// </summary>
        public static readonly DependencyProperty AnimationDurationMsProperty = DependencyProperty.Register(
            "AnimationDurationMs", typeof(int), typeof(InkEffectControl), new PropertyMetadata(100));

        //以动画最终尺寸作为参考尺寸，最大涟漪空间
        public static readonly DependencyProperty MaxInkSpaceRatioProperty = DependencyProperty.Register(
            "MaxInkSpaceRatio", typeof(double), typeof(InkEffectControl), new PropertyMetadata(0.9));

        /// <summary>
        /// Chooses between the covering formula and the MaxInkSpaceRatio formula when the size is
        /// computed.
        /// </summary>
        public static readonly DependencyProperty IsShownOnWholeControlProperty = DependencyProperty.Register(
            "IsShownOnWholeControl", typeof(bool), typeof(InkEffectControl), new PropertyMetadata(false));

        public bool EnableInkEffect
        {
            get => (bool)GetValue(EnableInkEffectProperty);
            set => SetValue(EnableInkEffectProperty, value);
        }

        public string MouseEventsProviderName
        {
            get => (string)GetValue(MouseEventsProviderNameProperty);
            set => SetValue(MouseEventsProviderNameProperty, value);
        }

        public static bool GetAllowInkEffect(DependencyObject obj)
        {
            return (bool)obj.GetValue(AllowInkEffectProperty);
        }

        public static void SetAllowInkEffect(DependencyObject obj, bool value)
        {
            obj.SetValue(AllowInkEffectProperty, value);
        }

        public Brush InkBrush
        {
            get => (Brush)GetValue(InkBrushProperty);
            set => SetValue(InkBrushProperty, value);
        }

        public double InitialInkSize
        {
            get => (double)GetValue(InitialInkSizeProperty);
            set => SetValue(InitialInkSizeProperty, value);
        }

        public double AnimationScale
        {
            get => (double)GetValue(AnimationScaleProperty);
            set => SetValue(AnimationScaleProperty, value);
        }

        public int AnimationDurationMs
        {
            get => (int)GetValue(AnimationDurationMsProperty);
            set => SetValue(AnimationDurationMsProperty, value);
        }

        public double MaxInkSpaceRatio
        {
            get => (double)GetValue(MaxInkSpaceRatioProperty);
            set => SetValue(MaxInkSpaceRatioProperty, value);
        }

        public bool IsShownOnWholeControl
        {
            get => (bool)GetValue(IsShownOnWholeControlProperty);
            set => SetValue(IsShownOnWholeControlProperty, value);
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // With hit testing off, the overlay does not take mouse input meant for the elements
            // under it.
            this.IsHitTestVisible = false;
            // Fill is read from InkBrush only here, so a later InkBrush change does not reach the
            // ellipse; top-left alignment puts its layout origin at the control's corner.
            _ellipse = new Ellipse
            {
                Opacity = 0,
                Fill = this.InkBrush,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
            };

            _scaleTransform = new ScaleTransform();

            _translateTransform = new TranslateTransform();

            // Scaling comes before translation and is centred by RenderTransformOrigin, so the
            // ellipse grows about its own centre and its box's top-left then moves to the pointer;
            // a 10-wide ellipse pressed at (50,30) is centred at (55,35).
            TransformGroup transformGroup = new TransformGroup();

            transformGroup.Children.Add(_scaleTransform);
            transformGroup.Children.Add(_translateTransform);

            _ellipse.RenderTransform = transformGroup;
            _ellipse.RenderTransformOrigin = new Point(0.5, 0.5);

            // ClipToBounds keeps the scaled ellipse from painting outside the control's area.
            _border = new Border
            {
                Background = Brushes.Transparent,
                ClipToBounds = true
            };

            this.Child = _border;
            _border.Child = _ellipse;

            // Checked once here; setting AllowInkEffect later neither adds nor removes handlers.
            if (GetAllowInkEffect(this) == true)
            {
                if (MouseEventsProviderName != null)
                {
#pragma warning disable RECS0017 // Possible compare of value type with 'null'
                    UIElement eventsProvider = this.FindName(MouseEventsProviderName) as UIElement;
#pragma warning restore RECS0017 // Possible compare of value type with 'null'

                    if (eventsProvider != null)
                    {
                        eventsProvider.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
                        eventsProvider.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
                    }
                    else
                    {
                        // A name that does not resolve fails initialization instead of silently
                        // giving no ripple.
                        throw new ArgumentException($"Can't find element with name \"{MouseEventsProviderName}\"");
                    }
                }
                else
                {

                    // Inside a template the templated parent gets the handlers; if that parent is
                    // not a UIElement, none are hooked.
                    if (this.TemplatedParent != null)
                    {
                        if (this.TemplatedParent is UIElement)
                        {
                            (TemplatedParent as UIElement).PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
                            (TemplatedParent as UIElement).PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
                        }
                    }
                    else
                    {
                        this.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
                        this.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
                    }
                }
            }
        }

        private void OnPreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            if (!EnableInkEffect) return;

            // Clicks on content that is not a UIElement, such as a ContentElement, start no
            // ripple.
            if (!(e.OriginalSource is UIElement)) return;

            // If either helper returns true for the clicked element, the sender and the Popup
            // test, no ripple starts.
            if (UIElementExtensions.ContainsLogicalParentUntil(e.OriginalSource as UIElement, sender as UIElement, (x => x is Popup)) || UIElementExtensions.ContainsParentUntil(e.OriginalSource as UIElement, sender as UIElement, (x => x is Popup))) return;

            // Measured relative to this control, matching the ellipse's layout coordinates.
            var position = Mouse.GetPosition(this);

            _translateTransform.X = position.X;
            _translateTransform.Y = position.Y;

            var desiredSize = InitialInkSize;

            if (desiredSize < 0.01)
            {
                if (IsShownOnWholeControl)
                {
                    // 另一种动态计算的方法，将源点作为ActualWidth与ActualHeight的辐射点，缺陷是会多出来一些不必要的元素
                    var r = (Math.Max(this.ActualHeight, this.ActualWidth) / 2) + Math.Max(Math.Abs(this.ActualHeight / 2 - position.Y), Math.Abs(this.ActualWidth / 2 - position.X)) + Math.Max(this.ActualHeight, this.ActualWidth) * 0.1;
                    // r is half the longer side, plus the pointer's larger offset from the centre,
                    // plus 10% of the longer side. For 200x100 pressed at (20,50): 100 + 80 + 20 =
                    // 200, so desiredSize = 400 / 20 = 20, which scales to a 400 diameter.
                    desiredSize = r * 2 / AnimationScale;
                }
                else
                {
                    // For 200x100, ratio 0.9 and scale 20: Round(180 / 20) = 9, which grows to
                    // 180.
                    desiredSize = Math.Round(Math.Max(this.ActualHeight, this.ActualWidth) * this.MaxInkSpaceRatio / AnimationScale);
                }
            }

            // Each side is clamped separately, so a narrow control gives an oval: desiredSize 20
            // in a 300x10 control gives a 20x10 ellipse.
            _ellipse.Width = Math.Min(this.ActualWidth, desiredSize); // 最大宽高不超过该控件宽高，裁剪
            _ellipse.Height = Math.Min(this.ActualHeight, desiredSize); // 最大宽高不超过该控件宽高，裁剪

            // One animation drives both axes, so they stay in step; starting from 1 resets any
            // scale left by the previous press.
            var scaleAnimation = new DoubleAnimation(1, AnimationScale, TimeSpan.FromMilliseconds(AnimationDurationMs));

            _scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, scaleAnimation);
            _scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, scaleAnimation);

            // After it ends, the opacity holds at 0.5 until release starts the fade-out.
            var opacityAnimation = new DoubleAnimation(1, 0.5, TimeSpan.FromMilliseconds(AnimationDurationMs));

            _ellipse.BeginAnimation(OpacityProperty, opacityAnimation);
        }

        private void OnPreviewMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // With no From value, the fade starts at the current opacity, even mid-growth; at the
            // default 100 ms it lasts 150 ms. It runs regardless of EnableInkEffect.
            var animation = new DoubleAnimation() { To = 0, Duration = TimeSpan.FromMilliseconds(AnimationDurationMs * 1.5) };

            _ellipse.BeginAnimation(OpacityProperty, animation); // 透明度动画
        }
    }
}
