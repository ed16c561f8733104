/*
 * Editor view model for hud profiles. Preview picks a hand to replay: first the hand history
 * stored in the editor config, else a database hand with a showdown, else any database hand. It
 * then opens the replayer in editor-preview mode, showing a copy of the edited popup under the
 * current profile's Id. Selecting a profile stores its Id in the editor config.
 */
#region

using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Replayer;
using ZenreVex.Telemetry;

#endregion

namespace ZenreVex.PopupHudEditor
{
  public partial class HudEditorViewModel : EditorViewModel<HudProfile>
  {
    private bool inPreviewMode;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool PreviewCanExecute()
    {
      return RootPopup != null && !inPreviewMode;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void PreviewExecute()
    {
      LogSessions.UserActions.LogMessage("User pressed PREVIEW in hud editor");

      ParseAndProcess.Hand hand = null;

      // The stored hand history takes priority. If it is blank, or FromHandHistory returns null,
      // the database fallback below runs instead.
      if (!string.IsNullOrWhiteSpace(ConfigPopupHudEditor.I.PreviewedHandHistory))
      {
        hand = ParseAndProcess.Hand.FromHandHistory(ConfigPopupHudEditor.I.PreviewedHandHistory);
      }
      if (hand == null)
      {
        // The database is queried twice: first for the first hand with a showdown among hands with
        // Id above 0, then for any such hand.
        hand = DatabaseService.GetHandsWithIdGreaterThan(0)
            .CatchExceptions()
            .FirstOrDefault(x => x.HasShowDown) ??
          DatabaseService.GetHandsWithIdGreaterThan(0)
            .CatchExceptions()
            .FirstOrDefault();
      }

      if (hand == null)
        return;

      try
      {
        // The preview works on the result of CloneByProto, not on RootPopup.Model itself.
        var popup = RootPopup.GetModel(RootPopup.Model.CloneByProto());

        // The one-time event is sent only if some filter container's FilterId resolves to a
        // non-base filter. Ids that resolve to null are dropped by NotNull.
        if (!Telemetric.TrackedOneTimeEvents.Contains(TeleEvents.CustomFilterShownInEditorPreview)
          && popup.GetAllFilterContainers()
            .Select(x => x.FilterId.GetFilter()).NotNull()
            .Any(x => !x.IsBase))
        {
          Telemetric.TrackEventOnce(TeleEvents.CustomFilterShownInEditorPreview);
        }

        var props = ReplayerViewProps.Create(new HandViewProps()
        {
          Hand = hand
        })
                    .HudProfile(new HudProfile() { Popup = popup, Id = Profile.Id })
                    .EditorsPreview(true)
                    .Build();

        ReplayerService.ShowReplayer(props);
      }
      catch (System.Exception err)
      {
        LogSessions.Editor.LogExceptionUnique(message: "in HudEditor.PreviewExecute", ex: err);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void OnSelectedProfileChanged(HudProfile obj)
    {
      if (obj == null)
        return;

      base.OnSelectedProfileChanged(obj);

      // The config is saved only when the Id changes. A null profile has already returned above
      // without reaching the base handler.
      if (ConfigPopupHudEditor.I.LastSelectedHudProfileId == obj.Id)
        return;

      ConfigPopupHudEditor.I.LastSelectedHudProfileId = obj.Id;
      ConfigPopupHudEditor.I.Save();
    }
  }
}
