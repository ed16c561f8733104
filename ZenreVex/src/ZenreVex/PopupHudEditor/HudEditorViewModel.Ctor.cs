using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
  public partial class HudEditorViewModel
  {
    /// <summary>The HUD editor on the HUD profile given (or the first profile when none is given).</summary>
    public HudEditorViewModel(HudProfile hudProfile) : base(hudProfile)
    {
      // Marks this editor as the HUD one for the shared base editor.
      IsHud = true;
      NavigationMenu = new NavigationMenuViewModel(Properties.PopupHudEditor.HudEditor);
    }
  }
}
