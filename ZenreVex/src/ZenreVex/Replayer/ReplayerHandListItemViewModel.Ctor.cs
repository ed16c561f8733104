/*
 * Wraps one hand-list item, together with whether it starts out marked.
 */
namespace ZenreVex.Replayer
{
    public partial class ReplayerHandListItemViewModel
    {
        public ReplayerHandListItemViewModel(ReplayerHandListItem model, bool isMarked)
        {
            _model = model;
            _isMarked = isMarked;
        }
    }
}
