using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.Replayer;

namespace ZenreVex.Hud
{
	public partial class ReplayerHudController
	{
		/// <summary>
		/// The HUD over the replayer's window: it follows the hand replayed (CurrentHandChanged) and its states, with
		/// the HUD profile given or the one of the hand's game type.
		/// </summary>
		public ReplayerHudController(IntPtr tableHwnd, ReplayerViewModel replayerViewModel, HudProfile hudProfile = null)
		{
			this.tableHwnd = tableHwnd;
			HudProfile = hudProfile;
			LockObject = new object();
			// The handle in hex. OnHandStarted and OnHandStateChanged stamp it on hands as their
			// table name.
			Name = "Replayer " + tableHwnd.ToInt64().ToString("X");
			session = LogSessions.GetTableSession(tableHwnd);
			IRegHelper = Workflow.Get<IRegHelper>();
			ProfileForGametypeProvider = Workflow.Get<IProfileForGametypeProvider>();
			ActionHitsStatRanges = Workflow.Get<IActionHitsStatRanges>();
			// With no current hand the room is default(Rooms).
			tableHudManager = new TableHudManager(tableHwnd, replayerViewModel?.CurrentHand?.Hand?.Room ?? default(Rooms), true);

			ReplayerViewModel = replayerViewModel;
			if (replayerViewModel != null)
				replayerViewModel.CurrentHandChanged += OnReplayerHandChanged;
		}
	}
}
