/*
 * Animates an Expander's drop-down area and toggle arrow instead of letting them snap open or
 * shut. OnApplyTemplate looks up the named template parts, and the icon's Loaded handler then
 * builds the arrow's rotation transform. The expanded and collapsed handlers read those shared
 * fields to slide and fade the header button, resize the clipping border and rotate the arrow.
 * Each handler does nothing until the control is loaded, and the arrow transform must already
 * exist by then. The border's Visibility is also set by the Loaded handler and by the animations'
 * Completed callbacks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ObteTia
{
    public class MaterialExpander : Expander
    {
        /// <summary>
        /// These strings must match x:Name values in the control template, because GetTemplateChild
        /// finds parts by those names.
        /// </summary>
        private string _templateHamburgerName = "HamburgerButton";
        private string _templateHamburgerIconName = "HamburgerIcon";
        private string _templateContentBorderName = "BottomExpanderBorder";
        private string _templateClippingBorderName = "ClippingBorder";
        
        /// <summary>
        /// Stays null until the icon's Loaded event runs, and the expand and collapse handlers
        /// animate it without checking for null.
        /// </summary>
        private RotateTransform _arrowRotateTransform;
        private FrameworkElement _hamburgerButton;
        private FrameworkElement _hamburgerButtonIcon;
        private RowDefinition _hamburgerListRowDef;
        private Border _clippingBorder;
        /// <summary>
        /// Length in milliseconds of every animation in this control; each handler builds its
        /// TimeSpan from it.
        /// </summary>
        private int animationDuration = 150;

        /// <summary>
        /// Defaults to Brushes.Black until a style or caller sets another brush.
        /// </summary>
        public static readonly DependencyProperty ExpanderArrowBrushProperty = DependencyProperty.Register("ExpanderArrowBrush", typeof(Brush), typeof(MaterialExpander), new PropertyMetadata(Brushes.Black));

        public Brush ExpanderArrowBrush
        {
            get { return (Brush)GetValue(ExpanderArrowBrushProperty); }
            set { SetValue(ExpanderArrowBrushProperty, value); }
        }

        public static readonly DependencyProperty ClippingBorderPaddingProperty = DependencyProperty.Register("ClippingBorderPadding", typeof(Thickness), typeof(MaterialExpander), new PropertyMetadata(new Thickness(0, 0, 0, 0)));

        public Thickness ClippingBorderPadding
        {
            get { return (Thickness)GetValue(ClippingBorderPaddingProperty); }
            set { SetValue(ClippingBorderPaddingProperty, value); }
        }

        public static readonly DependencyProperty ArrowDockProperty = DependencyProperty.Register("ArrowDock", typeof(Dock), typeof(MaterialExpander), new PropertyMetadata(Dock.Right));

        public Dock ArrowDock
        {
            get { return (Dock)GetValue(ArrowDockProperty); }
            set { SetValue(ArrowDockProperty, value); }
        }

        /// <summary>
        /// All three collapse animations share the same duration and ease-in curve, so they start
        /// and finish together.
        /// </summary>
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
            {
                // A fresh transform starting at Y = 0 replaces whatever transform the previous
                // expand left on the button.
                TranslateTransform yTransform = new TranslateTransform(0, 0);
                _hamburgerButton.RenderTransform = yTransform;

                // Only the target value is given, so Y runs from its current 0 up to minus the
                // button height; for a 40-pixel button that is 0 to -40.
                var slideUpAnimation = new DoubleAnimation(-_hamburgerButton.ActualHeight, TimeSpan.FromMilliseconds(animationDuration))
                {
                    EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseIn }
                };
                yTransform.BeginAnimation(TranslateTransform.YProperty, slideUpAnimation);
                _hamburgerButton.AnimateOpacity(animationDuration, 1, 0, new ExponentialEase() { EasingMode = EasingMode.EaseIn }, FillBehavior.HoldEnd);


                // Shrinks the border from its current rendered height to 0; the default HoldEnd
                // keeps it at 0 after the animation ends.
                var collapsingAnimation = new DoubleAnimation(_clippingBorder.ActualHeight, 0, TimeSpan.FromMilliseconds(animationDuration))
                {
                    EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseIn }
                };
                // The border is hidden only after the height reaches 0, so the shrink stays
                // visible until the end.
                collapsingAnimation.Completed += CollapsingAnimationOnCompleted;

                _clippingBorder.BeginAnimation(HeightProperty, collapsingAnimation);

                // Turns the arrow back to 0 degrees from the -180 it holds while expanded.
                var arrowAnimation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(animationDuration))
                {
                    EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
                };
                _arrowRotateTransform.BeginAnimation(RotateTransform.AngleProperty,
                    arrowAnimation);
                // Marks the routed event handled so that handlers further up the tree, such as an
                // enclosing expander's, do not react to it.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reverses the collapse: it shows the border, slides and fades the button in, grows the
        /// border and turns the arrow to -180.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
            {
                // Visibility must be set first, because a collapsed border would hide everything
                // the following animations do.
                _clippingBorder.Visibility = Visibility.Visible;
                TranslateTransform yTransform = new TranslateTransform();
                _hamburgerButton.RenderTransform = yTransform;
                // Measuring with unbounded space gives a DesiredSize even when the button has not
                // yet been laid out.
                _hamburgerButton.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                var size = _hamburgerButton.DesiredSize;
                // Slides the button from one button height above its place down to 0; a 40-pixel
                // button runs from -40 to 0.
                var slideDownAnimation = new DoubleAnimation(-size.Height, 0, TimeSpan.FromMilliseconds(animationDuration))
                {
                    EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut }
                };
                yTransform.BeginAnimation(TranslateTransform.YProperty, slideDownAnimation);
                _hamburgerButton.AnimateOpacity(animationDuration, 0, 1, new ExponentialEase() { EasingMode = EasingMode.EaseOut }, FillBehavior.HoldEnd);

                var start = 0.0;
                size = _hamburgerButton.DesiredSize;
                // With FillBehavior.Stop, Height falls back to its base value once the animation
                // ends, and the Completed handler then sets that value.
                var collapsingAnimation = new DoubleAnimation(start, size.Height, TimeSpan.FromMilliseconds(animationDuration))
                {
                    FillBehavior = FillBehavior.Stop
                };
                collapsingAnimation.Completed += ExpandingAnimationOnCompleted;

                _clippingBorder.BeginAnimation(HeightProperty, collapsingAnimation);

                // Only the target angle is given, so the arrow turns from its current angle,
                // normally 0, to -180 degrees.
                var arrowAnimation = new DoubleAnimation(-180, TimeSpan.FromMilliseconds(animationDuration))
                {
                    EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseInOut }
                };
                _arrowRotateTransform.BeginAnimation(RotateTransform.AngleProperty,
                    arrowAnimation);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs when the template is applied; a part that is missing or of the wrong type leaves
        /// its field null.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _hamburgerButton = GetTemplateChild(_templateHamburgerName) as FrameworkElement;
            _hamburgerButtonIcon = GetTemplateChild(_templateHamburgerIconName) as FrameworkElement;
            _clippingBorder = GetTemplateChild(_templateClippingBorderName) as Border;

            if (_hamburgerButtonIcon != null)
            {
                _hamburgerButtonIcon.Loaded += _hamburgerButtonIcon_Loaded;
            }
        }

        /// <summary>
        /// Sets the border's starting Visibility to match IsExpanded without animating, and does
        /// nothing if the template has no ClippingBorder part.
        /// </summary>
        private void Expander_Loaded(object sender, RoutedEventArgs e)
        {
            if (_clippingBorder == null)
            {
                return;
            }

            if (IsExpanded)
            {
                _clippingBorder.Visibility = Visibility.Visible;
            }
            else
            {
                _clippingBorder.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// The transform is created only after load because ActualWidth and ActualHeight are zero
        /// before layout; a 24 by 24 icon turns around (12, 12). Its starting angle matches
        /// IsExpanded, so an expander that begins open shows its arrow already turned.
        /// </summary>
        private void _hamburgerButtonIcon_Loaded(object sender, RoutedEventArgs e)
        {
            // Arrow

            _arrowRotateTransform = new RotateTransform(IsExpanded ? -180 : 0, _hamburgerButtonIcon.ActualWidth / 2,
                _hamburgerButtonIcon.ActualHeight / 2);
            _hamburgerButtonIcon.RenderTransform = _arrowRotateTransform;
        }

        /// <summary>
        /// Neither override calls the base method, so the base class's handling of a left mouse
        /// press is skipped.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Leave empty to work
            // With this won't collapse or expand on mouse left click
            // Perfect to give function to others control (inside) to work
        }
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Leave empty to work
            // With this won't collapse or expand on mouse left click
            // Perfect to give function to others control (inside) to work
        }

        /// <summary>
        /// Runs after the border has shrunk to 0, so the collapsed border also stops taking part in
        /// layout.
        /// </summary>
        private void CollapsingAnimationOnCompleted(object sender, EventArgs args)
        {
            _clippingBorder.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// NaN means Auto height, so the border goes back to sizing itself to its content once the
        /// animation's fill stops.
        /// </summary>
        private void ExpandingAnimationOnCompleted(object sender, EventArgs args)
        {
            _clippingBorder.Height = double.NaN;
        }
    }
}
