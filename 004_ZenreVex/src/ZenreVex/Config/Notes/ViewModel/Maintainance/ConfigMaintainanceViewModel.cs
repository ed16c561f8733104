using Common;
using ZenreVex.DataView;

namespace ZenreVex.Config
{
    public class ConfigMaintainanceViewModel : ObservableObject
    {
        private FiltersMaintainaceViewModel _FiltersMaintainance;

        public FiltersMaintainaceViewModel FiltersMaintainance
        {
            get
            {
                return _FiltersMaintainance;
            }

            set
            {
                _FiltersMaintainance = value;
                RaisePropertyChanged("FiltersMaintainance");
            }
        }
    }
}
