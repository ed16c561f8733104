/*
 * A control with no content of its own that exposes two bindable properties, a Title string and a
 * RangeViewModel, both null by default and without change callbacks. How they are displayed
 * depends entirely on the control's template.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using DependencyProperty = System.Windows.DependencyProperty;

    public class TitledRangeView : Control
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(TitledRangeView), new PropertyMetadata(null));

        public static readonly DependencyProperty RangeProperty =
            DependencyProperty.Register("Range", typeof(RangeViewModel), typeof(TitledRangeView), new PropertyMetadata(null));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        public RangeViewModel Range
        {
            get => (RangeViewModel)GetValue(RangeProperty);
            set => SetValue(RangeProperty, value);
        }
    }
}
