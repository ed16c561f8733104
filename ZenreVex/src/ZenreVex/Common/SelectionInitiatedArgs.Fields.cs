/*
 * Public fields describing a selection request: modifiers, right button, source and handled flag.
 */
namespace ZenreVex.Common
{
    public partial class SelectionInitiatedArgs
    {
        public bool IsShiftPressed;
        public bool IsControlPressed;
        public bool IsRightButtonPressed;
        public ISelectable Source;
        public bool Handled;
    }
}
