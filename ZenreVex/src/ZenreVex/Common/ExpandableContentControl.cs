/*
 * A WPF control that holds two UIElement dependency properties, a base part and an expandable
 * part, plus an IsExpanded flag that starts out true. Its size-change handler adds the desired
 * widths of both parts and compares the sum with the control's actual width. When they differ by
 * more than a small tolerance, it sets IsExpanded to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class ExpandableContentControl : Control
    {
        static ExpandableContentControl()
        {
        }

        public UIElement BaseContent
        {
            get
            {
                return (UIElement)GetValue(BaseContentProperty);
            }
            set
            {
                SetValue(BaseContentProperty, value);
            }
        }

        public static readonly DependencyProperty BaseContentProperty =
           DependencyProperty.Register("BaseContent", typeof(UIElement),
           typeof(ExpandableContentControl),
           new PropertyMetadata(null));

        public UIElement ExpandableContent
        {
            get
            {
                return (UIElement)GetValue(ExpandableContentProperty);
            }
            set
            {
                SetValue(ExpandableContentProperty, value);
            }
        }

        public static readonly DependencyProperty ExpandableContentProperty =
            DependencyProperty.Register("ExpandableContent", typeof(UIElement),
            typeof(ExpandableContentControl),
            new PropertyMetadata(null));

        public bool IsExpanded
        {
            get
            {
                return (bool)GetValue(IsExpandedProperty);
            }
            set
            {
                SetValue(IsExpandedProperty, value);
            }
        }

        /// <summary>
        /// The default is true, so the control starts expanded until the size handler clears the
        /// flag.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool),
            typeof(ExpandableContentControl),
            new PropertyMetadata(true));

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Desired widths come from the last measure pass, so the sum reflects what the two
            // parts asked for, not what they received.
            double totalWidthOfTwoChildren = BaseContent.DesiredSize.Width + ExpandableContent.DesiredSize.Width;
            // The tolerance absorbs floating-point layout rounding. For example, 120 + 80 = 200
            // against an ActualWidth of 200 leaves the flag alone, while an ActualWidth of 190
            // sets it false. Nothing in this handler sets it back to true.
            if (Math.Abs(totalWidthOfTwoChildren - ActualWidth) > 0.0001)
            {
                IsExpanded = false;
            }
        }
    }
}
