using System.Windows;

namespace ZenreVex.Common
{
    public partial class OkCancelDialogView
    {
        /// <summary>The dialog with its content given as Content (the dialog's template shows it above its OK and Cancel).</summary>
        public OkCancelDialogView()
        {
        }

        /// <summary>The dialog around the view given (DialogView shows it as its DialogContent).</summary>
        public OkCancelDialogView(FrameworkElement dialogContent)
        {
            // The content view is handed on to DialogView's DialogContent property.
            DialogContent = dialogContent;
        }
    }
}
