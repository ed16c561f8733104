using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.Common
{
    /// <summary>
    /// A dialog shown inside a popup (as the editor's font dialog is): it shows its data context, the dialog's view
    /// model, through the view model's data template.
    /// </summary>
    public class PopupableDialog : ContentControl
    {
        public PopupableDialog()
        {
            // An empty binding makes the content the data context itself, so the view model's data
            // template draws it.
            SetBinding(ContentProperty, new Binding());
            Focusable = false;
        }
    }
}
