/*
 * Editor view model for popup profiles. Preview opens the main statistics popup for the most
 * active player, using a copy of the edited popup under the current profile's Id and flagged as an
 * editor preview. Selecting a profile stores its Id in the editor config.
 */
#region

using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Telemetry;


#endregion

namespace ZenreVex.PopupHudEditor
{
  public class PopupEditorViewModel : EditorViewModel<PopupProfile>
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public PopupEditorViewModel(PopupProfile popupProfile) : base(popupProfile)
    {
      NavigationMenu = new NavigationMenuViewModel(Properties.PopupHudEditor.PopupEditor);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void PreviewExecute()
    {
      // Preview needs a player whose stats it can show. With none it does nothing, which matches
      // PreviewCanExecute requiring PlayersCount above zero.
      var player = PlayersRepository.GetMostActivePlayer();
      if (player == null)
        return;

      var popup = RootPopup.GetModel(RootPopup.Model.CloneByProto());

      // The same one-time telemetry check as in the hud editor: it fires on the first preview that
      // contains a non-base filter.
      if (!Telemetric.TrackedOneTimeEvents.Contains(TeleEvents.CustomFilterShownInEditorPreview)
          && popup.GetAllFilterContainers()
            .Select(x => x.FilterId.GetFilter()).NotNull()
            .Any(x => !x.IsBase))
      {
        Telemetric.TrackEventOnce(TeleEvents.CustomFilterShownInEditorPreview);
      }

      StatisticsPopupService.ShowMainPopup(player.Player.Nickname, player.Player.Room, null,
        context: new StatisticsViewContext()
        {
          IsEditorsPreview = true,
          PopupProfile = new PopupProfile { Popup = popup, Id = Profile.Id }
        });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool PreviewCanExecute()
    {
      return RootPopup != null && PlayersRepository.PlayersCount > 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void OnSelectedProfileChanged(PopupProfile obj)
    {
      base.OnSelectedProfileChanged(obj);

      // Unlike the hud editor, the base handler runs even for a null profile. The config is saved
      // only when the Id actually changes.
      if (obj == null || ConfigPopupHudEditor.I.LastSelectedPopupProfileId == obj.Id)
        return;

      ConfigPopupHudEditor.I.LastSelectedPopupProfileId = obj.Id;
      ConfigPopupHudEditor.I.Save();
    }
  }
}
