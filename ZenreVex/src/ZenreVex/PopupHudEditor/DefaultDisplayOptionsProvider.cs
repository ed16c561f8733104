using Common;

namespace ZenreVex.PopupHudEditor
{
    public class DefaultDisplayOptionsProvider : ObservableObject
    {
        private DisplayOptionsViewModel defaultDisplayOptions;
        private bool isDisplayOptionsHidden;

        /// <summary>The display options offered while several items are selected (those of a new item at first), which
        /// the stat page's mass apply and mass replace give to them all.</summary>
        public DefaultDisplayOptionsProvider()
        {
            // Starts from the values of a new DisplayOptions.
            DisplayOptions = new DisplayOptionsViewModel(new Model.DisplayOptions());
        }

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
            // No change notice is raised, so bindings don't see a change made from code.
            set { isDisplayOptionsHidden = value; }
        }
    }
}
