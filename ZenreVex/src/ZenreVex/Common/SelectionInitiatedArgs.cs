/*
 * Tells a selection handler what started the selection and whether Control, Shift or the right
 * button was held; each flag defaults to false.
 */
namespace ZenreVex.Common
{
    public partial class SelectionInitiatedArgs
    {
        public SelectionInitiatedArgs(ISelectable source, bool isControlPressed = false, bool isShiftPressed = false, bool isRightButtonPressed = false)
        {
            Source = source;
            IsControlPressed = isControlPressed;
            IsShiftPressed = isShiftPressed;
            IsRightButtonPressed = isRightButtonPressed;
        }
    }
}
