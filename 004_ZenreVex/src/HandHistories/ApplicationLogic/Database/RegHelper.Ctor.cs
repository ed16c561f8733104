using System.Collections.Generic;
using Common;
using Common.CompositeEvents;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
  public partial class RegHelper
  {
    /// <summary>
    /// Tells regs from fish by the players' base stats, keeping each answer until the game types or the player's
    /// color marker change.
    /// </summary>
    public RegHelper()
    {
      _cache = new Dictionary<NicknameRoom, bool>();
      _lockObject = new object();
      playersBaseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
      Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigGameTypes>>().Subscribe(ConfigGameTypes_ItemChanged);
      Workflow.EventAggregator.GetEvent<ColorMarkerChanged>().Subscribe(MarkersCache_ColorMarkerChanged);
    }
  }
}
