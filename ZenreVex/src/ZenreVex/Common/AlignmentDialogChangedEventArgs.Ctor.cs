/*
 * Builds the event arguments from a WPF vertical and horizontal alignment, which the computed New
 * properties then map to the dialog's enums.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public partial class AlignmentDialogChangedEventArgs
    {
        public AlignmentDialogChangedEventArgs(VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment)
        {
            VerticalAlignment = verticalAlignment;
            HorizontalAlignment = horizontalAlignment;
        }
    }
}
