/*
 * Specializes the single-entity dialog viewmodel for popups, passing the popup and its editor
 * service straight to the base class.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Model;
using ZenreVex.Properties;

namespace ZenreVex.Common.Controls.CustomControls
{
    public class CustomPopupDialogViewModel : CustomEntityDialogViewModel<Popup>
    {
        public CustomPopupDialogViewModel(Popup entity, IEditorService<Popup> editorService) : base(entity, editorService)
        {
        }
    }
}
