using Common;
using ZenreVex.Model;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common
{
    public partial class NavigationMenuViewModel
    {
        /// <summary>The HUD editor, on the HUD profile edited last (the first profile when that one is gone).</summary>
        private void OpenHudEditorExecute()
        {
            // Each call opens another, non-modal editor window, and Show returns at once.
            new EditorWindow
            {
                // The profile id comes from ConfigPopupHudEditor.
                DataContext = new HudEditorViewModel(Workflow.Get<Repository<HudProfile>>().GetById(ConfigPopupHudEditor.I.LastSelectedHudProfileId))
            }.Show();
        }

        /// <summary>The popup editor, on the popup profile edited last (the first profile when that one is gone).</summary>
        private void OpenPopupEditorExecute()
        {
            new EditorWindow
            {
                // Same as the HUD editor, with the stored popup profile id.
                DataContext = new PopupEditorViewModel(Workflow.Get<Repository<PopupProfile>>().GetById(ConfigPopupHudEditor.I.LastSelectedPopupProfileId))
            }.Show();
        }
    }
}
