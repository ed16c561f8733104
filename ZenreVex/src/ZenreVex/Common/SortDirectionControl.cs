/*
 * Exposes a bindable nullable sort direction on a content control and cycles it on each left mouse
 * button release. An unset value goes to Descending, Descending goes to Ascending, and Ascending
 * goes back to Descending. Once the value has been set, clicking never returns it to null.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    public class SortDirectionControl : ContentControl
    {
        public static readonly DependencyProperty SortDirectionProperty =
            DependencyProperty.Register("SortDirection", typeof(ListSortDirection?), typeof(SortDirectionControl), new PropertyMetadata(null, SortDirectionChanged));

        public ListSortDirection? SortDirection
        {
            get => (ListSortDirection?)GetValue(SortDirectionProperty);
            set => SetValue(SortDirectionProperty, value);
        }

        /// <summary>
        /// The change callback does nothing, so the new value is only stored.
        /// </summary>
        private static void SortDirectionChanged(DependencyObject a, DependencyPropertyChangedEventArgs b)
        { }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.MouseLeftButtonUp += (a, b) =>
            {
                if (SortDirection is null)
                {
                    SortDirection = ListSortDirection.Descending;
                } else if (SortDirection == ListSortDirection.Ascending)
                {
                    SortDirection = ListSortDirection.Descending;
                } else
                {
                    SortDirection = ListSortDirection.Ascending;
                }
            };
        }
    }
}
