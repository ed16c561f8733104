/*
 * Declares Prism events for the event aggregator, each named with its payload type, plus the
 * argument class carried by the badge activation and deactivation events.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Database
{
     public class ColorMarkerChanged : CompositePresentationEvent<Model.PlayerColorMarker>
     { }

     public class PlayerBaseStatsLoaded : CompositePresentationEvent<int>
    { }

    public class StatisticsCleared: CompositePresentationEvent<object>
    {}

    public class PlayersrRepositoryReloaded : CompositePresentationEvent<object>
    { }

  public class PlayerBadgeActivated : CompositePresentationEvent<PlayersBadgeEventArgs>
  {
  }
  public class PlayerBadgeDeactivated : CompositePresentationEvent<PlayersBadgeEventArgs>
  {
  }

  public partial class PlayersBadgeEventArgs
  {
    /// <summary>
    /// This identifies the player by nickname and room, the same key used for player notes.
    /// </summary>
    public Poker.NicknameRoom Player;
    public int BadgeId;

    /// <summary>
    /// The game type option travels with the badge id, so subscribers can tell which game type the
    /// badge change applies to.
    /// </summary>
    public Model.GameTypeOption GameTypeOption;
  }
}
