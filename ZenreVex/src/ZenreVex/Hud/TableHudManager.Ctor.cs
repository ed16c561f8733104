using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
  public partial class TableHudManager
  {
    /// <summary>The HUD of one table window (or of the replayer's table): its hands as they come, its view, its log.</summary>
    public TableHudManager(IntPtr tableHwnd, Rooms room, bool isReplayer)
    {
      TableHwnd = tableHwnd;
      Room = room;
      IsReplayer = isReplayer;
      _syncLock = new object();
      _reghelper = Workflow.Get<IRegHelper>();
      // Holds only the states of the game in progress on this table. HandleDynamicHand uses it to
      // drop states that come after the hero's fold.
      _dynamicHandsAndFlowDecorator = new TableDynamicHandsFlow();
      _statsDependantDataHolder = Workflow.Get<TablesPsdCache>();
      _playersInTableStatsMode = new List<string>();
      _handFromMessageManagers = new Dictionary<SideSoftware, HandFromMessageManager>();
      Log = LogSessions.GetTableSession(tableHwnd);
    }
  }
}
