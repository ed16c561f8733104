/*
 * A WPF headered content control whose content area collapses sideways to the width of a template
 * arrow element and expands back to MaxWidth, with animation. OnApplyTemplate finds the named
 * PART_Content and PART_DownArrow template parts and hooks Loaded. The Loaded handler gives the
 * arrow a RotateTransform and sets the starting width from IsCollapsed. After that, each change of
 * IsCollapsed runs AnimateCollapsing. It animates control width and content opacity together, then
 * turns the arrow through AnimateRotation using angles from calculateAngle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common;

namespace ZenreVex.Common
{
    public class CollapsableHeaderedPanel : HeaderedContentControl
    {
        private const string PART_DownArrow = "PART_DownArrow";
        private const string PART_Content = "PART_Content";

        private FrameworkElement collapsedPanel;
        private FrameworkElement downArrow;
        private RotateTransform rotateTransform;

        /// <summary>
        /// Changes made before the control is Loaded are ignored: the template parts and
        /// rotateTransform are not ready yet, and the Loaded handler applies the current value
        /// directly instead of animating.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyProperty.Register(
                "IsCollapsed",
                typeof(bool),
                typeof(CollapsableHeaderedPanel),
                new PropertyMetadata(
                    false,
                    (o, e) => { if (!(o as CollapsableHeaderedPanel).IsLoaded) return; (o as CollapsableHeaderedPanel).AnimateCollapsing((bool)e.NewValue); }));

        public bool IsCollapsed
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        public static readonly DependencyProperty CollapsingDirectionProperty =
            DependencyProperty.Register(
                "CollapsingDirection",
                typeof(CollapsingDirections),
                typeof(CollapsableHeaderedPanel),
                new PropertyMetadata(CollapsingDirections.RightToLeft));

        public CollapsingDirections CollapsingDirection
        {
            get { return (CollapsingDirections)GetValue(CollapsingDirectionProperty); }
            set { SetValue(CollapsingDirectionProperty, value); }
        }

        /// <summary>
        /// Duration in milliseconds, shared by the width, opacity and arrow-rotation animations;
        /// defaults to 300.
        /// </summary>
        public static readonly DependencyProperty AnimationDurationMsProperty = DependencyProperty.Register("AnimationDurationMs", typeof(int), typeof(CollapsableHeaderedPanel), new PropertyMetadata(300));

        public int AnimationDurationMs
        {
            get { return (int)GetValue(AnimationDurationMsProperty); }
            set { SetValue(AnimationDurationMsProperty, value); }
        }

        public static readonly DependencyProperty SwitchIsCollapsedCommandProperty = DependencyProperty.Register("SwitchIsCollapsedCommand", typeof(System.Windows.Input.ICommand), typeof(CollapsableHeaderedPanel), new PropertyMetadata(null));
        public System.Windows.Input.ICommand SwitchIsCollapsedCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(SwitchIsCollapsedCommandProperty); }
            set { SetValue(SwitchIsCollapsedCommandProperty, value); }
        }

        public static readonly DependencyProperty HeaderBackgroundProperty = DependencyProperty.Register("HeaderBackground", typeof(System.Windows.Media.Brush), typeof(CollapsableHeaderedPanel), new PropertyMetadata(null));
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        public static readonly DependencyProperty HeaderHeightProperty = DependencyProperty.Register("HeaderHeight", typeof(double), typeof(CollapsableHeaderedPanel), new PropertyMetadata(double.NaN));
        public double HeaderHeight
        {
            get { return (double)GetValue(HeaderHeightProperty); }
            set { SetValue(HeaderHeightProperty, value); }
        }

        public static readonly DependencyProperty IsCollapseDialogVisibleProperty = DependencyProperty.Register("IsCollapseDialogVisible", typeof(bool), typeof(CollapsableHeaderedPanel), new PropertyMetadata(true));
        public bool IsCollapseDialogVisible
        {
            get { return (bool)GetValue(IsCollapseDialogVisibleProperty); }
            set { SetValue(IsCollapseDialogVisibleProperty, value); }
        }

        /// <summary>
        /// The template must supply both named parts, because the Loaded handler and the animations
        /// use these fields without null checks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            collapsedPanel = GetTemplateChild(PART_Content) as FrameworkElement;
            downArrow = GetTemplateChild(PART_DownArrow) as FrameworkElement;
            Loaded += CollapsableHeaderedPanel_Loaded;
        }

        private void CollapsableHeaderedPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // The pivot is half the arrow's actual size, so the arrow spins in place; for example,
            // RightToLeft with IsCollapsed true starts it at 270 degrees.
            rotateTransform = new RotateTransform(calculateAngle(IsCollapsed), downArrow.ActualWidth / 2.0, downArrow.ActualHeight / 2);
            downArrow.RenderTransform = rotateTransform;
            if (IsCollapsed)
            {
                collapsedPanel.Opacity = 0;
                // When collapsed, the control is as wide as the arrow and shows only the arrow;
                // when expanded it takes MaxWidth.
                this.Width = downArrow.ActualWidth;
            }
            else
            {
                this.Width = MaxWidth;
            }
        }

        public void AnimateCollapsing(bool shouldBecomeCollapsed)
        {
            if (shouldBecomeCollapsed)
            {
                if (CollapsingDirection == CollapsingDirections.LeftToRight || CollapsingDirection == CollapsingDirections.RightToLeft)
                {
                    // Pins the content to its current width so it keeps its layout instead of
                    // reflowing while the control narrows around it.
                    collapsedPanel.Width = collapsedPanel.ActualWidth;
                    // Runs once the width animation ends: turns the arrow, then collapses the
                    // content so it no longer takes layout space.
                    Action onCompleteAction = () =>
                    {
                        AnimateRotation(true);
                        this.Width = this.ActualWidth;
                        collapsedPanel.Visibility = Visibility.Collapsed;
                    };
                    // The width shrinks to the arrow width plus 2, so a 20-wide arrow leaves a
                    // 22-wide control; HoldEnd keeps that end value in force after the animation.
                    this.AnimateDouble(WidthProperty, this.ActualWidth, downArrow.ActualWidth + 2, AnimationDurationMs, onCompleteAction, new ExponentialEase() { EasingMode = EasingMode.EaseInOut }, FillBehavior.HoldEnd, 0);
                    collapsedPanel.AnimateOpacity(0, AnimationDurationMs, new ExponentialEase() { EasingMode = EasingMode.EaseIn }, FillBehavior.HoldEnd, null, 0);
                }
            }
            else
            {
                // On expand, the content is made visible and given full width before the control
                // grows, so it is revealed already laid out.
                collapsedPanel.Visibility = Visibility.Visible;
                collapsedPanel.Width = MaxWidth;
                if (CollapsingDirection == CollapsingDirections.LeftToRight || CollapsingDirection == CollapsingDirections.RightToLeft)
                {
                    // MaxWidth is captured now so the completion step can restore both MaxWidth
                    // and Width to this value.
                    double maxWidthBuf = MaxWidth;
                    Action onCompleteAction = () =>
                    {
                        AnimateRotation(false);
                        this.MaxWidth = maxWidthBuf;
                        this.Width = maxWidthBuf;
                        // NaN returns the content to automatic sizing once it no longer needs a
                        // fixed width.
                        collapsedPanel.Width = Double.NaN;
                    };

                    // Unlike the collapse path, this uses Stop, so after the animation Width falls
                    // back to the local value set in the completion step.
                    this.AnimateDouble(WidthProperty, this.ActualWidth, MaxWidth, AnimationDurationMs, onCompleteAction, new ExponentialEase() { EasingMode = EasingMode.EaseInOut }, FillBehavior.Stop, 0);
                    collapsedPanel.AnimateOpacity(1, AnimationDurationMs, new ExponentialEase() { EasingMode = EasingMode.EaseOut }, FillBehavior.HoldEnd, null, 0);
                }
            }
        }

        /// <summary>
        /// RightToLeft maps collapsed to 270 and expanded to 90, and LeftToRight reverses that. Any
        /// other direction throws, including from the Loaded handler.
        /// </summary>
        private double calculateAngle(bool shouldBecomeCollapsed)
        {
            if (CollapsingDirection == CollapsingDirections.RightToLeft || CollapsingDirection == CollapsingDirections.LeftToRight)
            {
                if (CollapsingDirection == CollapsingDirections.RightToLeft)
                    return shouldBecomeCollapsed ? 270 : 90;
                else
                    return shouldBecomeCollapsed ? 90 : 270;
            }
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// No From value is given, so the arrow turns from its current angle to the target. It is
        /// called from the completion actions, so the turn starts after the width animation ends,
        /// and it needs rotateTransform from the Loaded handler.
        /// </summary>
        private void AnimateRotation(bool shouldBecomeCollapsed)
        {
            var rotateAnimation = new System.Windows.Media.Animation.DoubleAnimation(calculateAngle(shouldBecomeCollapsed), TimeSpan.FromMilliseconds(this.AnimationDurationMs))
            {
                EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseInOut }
            };
            rotateTransform.BeginAnimation(RotateTransform.AngleProperty, rotateAnimation);
        }
    }
}
