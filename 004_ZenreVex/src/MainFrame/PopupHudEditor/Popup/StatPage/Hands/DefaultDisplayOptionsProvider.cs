using Common;

namespace ZenreVex.PopupHudEditor
{
    public class DefaultDisplayOptionsProvider : ObservableObject
    {
        private DisplayOptionsViewModel defaultDisplayOptions;
        private bool isDisplayOptionsHidden;

        public DisplayOptionsViewModel DisplayOptions
        {
            get { return defaultDisplayOptions; }
            set
            {
                defaultDisplayOptions = value;
                RaisePropertyChanged(nameof(DisplayOptions));
            }
        }

        public bool IsDisplayOptionsHidden
        {
            get { return isDisplayOptionsHidden; }
            set { isDisplayOptionsHidden = value; }
        }
    }
}
