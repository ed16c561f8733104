using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
  public partial class NotesIconManualViewModel
  {
    /// <summary>
    /// The notes icon of a player: the player's colour marker as its background, whether the player has notes and
    /// how many of the player's hands are not yet checked; each follows its change event for that player.
    /// </summary>
    public NotesIconManualViewModel(NicknameRoom player, GameTypeOption gameType, StatisticsViewContext context)
    {
      Player = player;
      GameType = gameType;
      Context = context;
      Config = ConfigNotesIcon.I;
      // The reads below allow each service to be missing. They fall back to no colour, no notes
      // and zero hands.
      _notesProvider = Workflow.Get<PlayerNotesProvider>();
      _uncheckedHandsService = Workflow.Get<IUncheckedHandsService>();
      _lastHandsProvider = Workflow.Get<LastHandsProvider>();

      // Any missing link (service, marker or colour) leaves Background null, which draws a dim
      // grey marker.
      Background = Workflow.Get<IColorMarkersProvider>()?.GetMarker(player, gameType)?.ColorMarker?.Color;
      HasNotes = _notesProvider?.HasNotes(player) ?? false;
      SetHandsToCheckCount(_uncheckedHandsService?.GetUncheckedHandsCount(player) ?? 0);

      // Events come for every player; each handler keeps only this player's.
      Workflow.EventAggregator.GetEvent<ColorMarkerChanged>().Subscribe(OnMarkerChanged);
      Workflow.EventAggregator.GetEvent<UncheckedHandsCountChanged>().Subscribe(OnUncheckedHandsCountChanged);
      Workflow.EventAggregator.GetEvent<PlayerNotesSaved>().Subscribe(OnPlayerNotesChanged);
    }
  }
}
