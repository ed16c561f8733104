/*
 * Holds one filters-maintenance view model, created in the constructor. Replacing it through the
 * property raises a change notification, so bound views pick up the new instance.
 */
using Common;
using ZenreVex.DataView;

namespace ZenreVex.Config
{
    public class ConfigMaintainanceViewModel : ObservableObject
    {
        private FiltersMaintainaceViewModel _FiltersMaintainance;

        /// <summary>The maintenance tab: the filters' counts and the removal of the unused ones.</summary>
        public ConfigMaintainanceViewModel()
        {
            FiltersMaintainance = new FiltersMaintainaceViewModel();
        }

        public FiltersMaintainaceViewModel FiltersMaintainance
        {
            get
            {
                return _FiltersMaintainance;
            }

            set
            {
                _FiltersMaintainance = value;
                // The string must match the property name exactly, or bindings to
                // FiltersMaintainance are not refreshed.
                RaisePropertyChanged("FiltersMaintainance");
            }
        }
    }
}
