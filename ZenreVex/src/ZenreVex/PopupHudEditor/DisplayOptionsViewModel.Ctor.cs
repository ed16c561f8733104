using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class DisplayOptionsViewModel
    {
        /// <summary>Fills the view model from the display options; an edit of any of its ranges, positions or filters then raises Changed.</summary>
        public DisplayOptionsViewModel(DisplayOptions model) : base(model)
        {
        }
    }
}
