/*
 * Shows a stat cell for a filter model as centered text whose font options and alignment follow
 * its data context. The text is fixed at "99" here and is not bound to any value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Common;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
    public class FilterCellContentViewManual : TextBlock
    {
        private StatCellContentViewModel<Model.Filter> mIViewModel;
        private StatCellContentViewModel<Model.Filter> mViewModel;
        /// <summary>
        /// Casts DataContext to the filter view model on first read and caches the result; if the
        /// cast gives null, the cast is retried on the next read.
        /// </summary>
        private StatCellContentViewModel<Model.Filter> IViewModel => mIViewModel ?? (mIViewModel = DataContext as StatCellContentViewModel<Model.Filter>);

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.AlignToCenter();
            Text = "99";
            // Source is the DataContext object held at initialization, so these one-way bindings
            // keep tracking that object even if DataContext is replaced later.
            this.SetBinding(FontOptions.ValueProperty, new Binding("FontOptions.Value") { Mode = BindingMode.OneWay, Source = DataContext });
            
            this.SetBinding(HorizontalAlignmentProperty, new Binding("HorizontalAlignment") { Mode = BindingMode.OneWay, Source = DataContext });
            this.SetBinding(VerticalAlignmentProperty, new Binding("VerticalAlignment") { Mode = BindingMode.OneWay, Source = DataContext });
        }
    }
}
