/*
 * Represents one cash-game session as a time window plus the hands and winnings inside it.
 * OverlapsHand checks whether a hand's time falls inside the window or within the configured break
 * allowance on either side. Add then widens the window to that hand and records it in both the
 * hand list and the winnings totals. Add and HandDatasCloned share one lock, so a snapshot never
 * sees a half-finished addition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
	public partial class CashSession
	{
		#region Public fields

		public List<ReportHandData> HandDatas;

		#endregion

		#region Public properties

		public DateTime DateStarts
		{
			get { return _dateStarts; }
			set { _dateStarts = value; }
		}

		public DateTime DateEnds
		{
			get { return _dateEnds; }
			set { _dateEnds = value; }
		}

		/// <summary>
		/// Clamped to zero when the end is not after the start.
		/// </summary>
		public TimeSpan Length
		{
			get { return DateEnds > DateStarts ? DateEnds - DateStarts : TimeSpan.Zero; }
		}

		public WinningsData WinningsData
		{
			get { return _winningsData; }
			set { _winningsData = value; }
		}

		/// <summary>
		/// With a 30 minute allowance and a 10:00 to 11:00 session, a hand at 11:20 overlaps
		/// because it is 20 minutes after the end, while one at 11:40 does not.
		/// </summary>
		public bool OverlapsHand(Hand hand)
		{
			if (hand.DatePlayed > DateEnds)
				if (hand.DatePlayed - DateEnds < SessionsHelper.MaxInactiveIntervalInSession)
					return true;
			if (hand.DatePlayed < DateStarts)
				if (DateStarts - hand.DatePlayed < SessionsHelper.MaxInactiveIntervalInSession)
					return true;
			if (new DateRange(DateStarts, DateEnds).Contains(hand.DatePlayed))
				return true;

			return false;
		}

		public void Add(Hand hand, NicknameRoom player)
		{
			lock (handsLocker)
			{
				this.DateEnds = DateTimeHelper.Max(hand.DatePlayed, this.DateEnds);

				var handData = ReportHandData.FromHand(hand, hand.FindPlayer(player.Nickname), hand.IdInDatabase, playerBaseStatsRepository); 

				this.HandDatas.Add(handData);

				this.DateStarts = DateTimeHelper.Min(hand.DatePlayed, this.DateStarts);

				this.WinningsData.Add(handData);
			}
		}

		public List<ReportHandData> HandDatasCloned()
		{
			lock (handsLocker)
				return HandDatas.ToList();
		}

		#endregion


		#region Private fields

		private static readonly PlayersBaseStatsRepository playerBaseStatsRepository;

		private DateTime _dateStarts;
		private DateTime _dateEnds;
		private WinningsData _winningsData;

		private readonly object handsLocker = new object();

		static CashSession()
		{
			playerBaseStatsRepository = Workflow.Get<PlayersBaseStatsRepository>();
		}

		#endregion
	}
}
