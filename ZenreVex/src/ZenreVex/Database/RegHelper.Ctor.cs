using System.Collections.Generic;
using Common;
using Common.CompositeEvents;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
  public partial class RegHelper
  {
    /// <summary>Whether players are regs, kept once known; a player's answer is dropped when a colour marker is set on
    /// him, all of them when the game types change.</summary>
    public RegHelper()
    {
      // Keyed by player alone; every access goes through _lockObject.
      this._cache = new Dictionary<NicknameRoom, bool>();
      this._lockObject = new object();
      // Any change to the game types clears every cached answer.
      Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigGameTypes>>().Subscribe(this.ConfigGameTypes_ItemChanged);
      // A marker change drops only that marker's player.
      Workflow.EventAggregator.GetEvent<ColorMarkerChanged>().Subscribe(this.MarkersCache_ColorMarkerChanged);
    }

    /// <summary>The players' base stats that DatabaseModule registers and loads, taken when first needed: the hands'
    /// own RegHelper (Hand's) may be made before it is registered.</summary>
    private PlayersBaseStatsRepository PlayersBaseStats =>
      this.playersBaseStatsRepository ?? (this.playersBaseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>());
  }
}
