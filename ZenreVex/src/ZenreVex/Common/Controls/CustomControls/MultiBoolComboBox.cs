/*
 * A combo box of boolean option items that, once initialized, inserts a leading catch-all item
 * labelled from the resources.
 */
using ZenreVex.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace ZenreVex.Common.Controls.CustomControls
{
    /// <summary>
    /// Multi selection combo box
    /// </summary>
    public class MultiBoolComboBox : ComboBox
    {
        private MultiBoolComboBoxItem selectAll;

        private IEnumerable<MultiBoolComboBoxItem> BoolItems => Items.Cast<MultiBoolComboBoxItem>();

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // The catch-all starts selected when no option's Property is true, which includes the
            // case of no options at all.
            selectAll = new MultiBoolComboBoxItem
            {
                Content = Properties.Common.DoesntMatter,
                IsSelected = Items.Cast<MultiBoolComboBoxItem>().All(x => !x.Property)
            };
            Items.Insert(0, selectAll);
        }
    }
}
