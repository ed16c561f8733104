/*
 * Builds a badge cell view model by passing its model, setModel flag and parent unchanged to the
 * base.
 */
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class BadgeCellContentViewModel
    {
        public BadgeCellContentViewModel(BadgeCellContent model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }
    }
}
