/*
 * A template column that raises a plain ActualWidthChanged event whenever its ActualWidth
 * dependency property changes, so size helpers can track column width.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class NotifyWidthChangedDataGridColumn : DataGridTemplateColumn
    {
        public event Action ActualWidthChanged;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base call runs first, so the new width is already stored when subscribers read
            // ActualWidth.
            base.OnPropertyChanged(e);
            if (e.Property == ActualWidthProperty)
            {
                ActualWidthChanged?.Invoke();
            }
        }
    }
}
