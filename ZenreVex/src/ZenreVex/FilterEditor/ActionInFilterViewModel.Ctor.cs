using ZenreVex.Model;

namespace ZenreVex.FilterEditor
{
    public partial class ActionInFilterViewModel
    {
        /// <summary>An action of a filter's action row; the row is its parent.</summary>
        public ActionInFilterViewModel(ActionInFilter model, bool setModel, object parent)
            : base(model, setModel, parent)
        {
        }
    }
}
