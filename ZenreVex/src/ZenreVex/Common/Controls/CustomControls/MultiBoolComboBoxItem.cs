/*
 * Keeps a combo box item's IsSelected and a two-way bindable bool Property in step in both
 * directions. A change to Property is pushed into IsSelected once the item is initialized. The
 * Selected and Unselected events write back into Property. A flag stops that write-back while
 * Property is driving IsSelected, which prevents a feedback loop. OnInitialized copies the
 * starting Property into IsSelected, because the change callback skips items that are not yet
 * initialized.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common.Controls.CustomControls
{
    public class MultiBoolComboBoxItem : ComboBoxItem
    {
        #region Properties

        /// <summary>
        /// The flag is static, so while any item is applying a Property change, the write-back is
        /// suppressed for all items.
        /// </summary>
        private static bool isSelectedChanging;

        public bool Property
        {
            get { return (bool)GetValue(PropertyProperty); }
            set { SetValue(PropertyProperty, value); }
        }

        public static readonly DependencyProperty PropertyProperty = DependencyProperty.Register(
            "Property",
            typeof(bool),
            typeof(MultiBoolComboBoxItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, PropertyChanged));

        #endregion

        #region Private methods

        private static void PropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            isSelectedChanging = true;

            var instance = (MultiBoolComboBoxItem)sender;

            if (instance.IsInitialized && instance.IsSelected != (bool)instance.GetValue(PropertyProperty))
                instance.IsSelected = (bool) instance.GetValue(PropertyProperty);

            isSelectedChanging = false;
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            IsSelected = Property;

            Selected += Item_OnSelect;
            Unselected += Item_OnUnselect;
        }
        private void Item_OnSelect(object sender, RoutedEventArgs e)
        {
            if (!isSelectedChanging) Property = true;
        }
        private void Item_OnUnselect(object sender, RoutedEventArgs e)
        {
            if (!isSelectedChanging) Property = false;
        }
        #endregion
    }
}
