/*
 * Splits time-ordered poker data into sessions wherever the gap exceeds the configured break
 * allowance. GetSessions does this for cash hands and GetTournamentSessions for tournament
 * results, and each also fills a summary with total duration and winnings. A session's length and
 * winnings are added to the summary when the next item starts a new session. The last session is
 * added after the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Database;
using ZenreVex.Poker;
using Npgsql;
using NpgsqlTypes;

namespace ZenreVex.DataView
{
	public class SessionsHelper
	{
		#region Public properties

		/// <summary>
		/// Read from config on every access, so a changed setting affects the next grouping.
		/// </summary>
		public static TimeSpan MaxInactiveIntervalInSession
		{
			get
			{
				return TimeSpan.FromMinutes(ConfigStatsBuilding.I.MaxBreakDuringSessionMin);
			}
		}

		#endregion


		#region Public methods

		/// <summary>
		/// The sequence is enumerated several times, so it should yield the same items each time,
		/// ordered by date.
		/// </summary>
		public static List<CashSession> GetSessions(IEnumerable<ReportHandData> reportHandDatas, out SessionsSummary summary)
		{
			if (reportHandDatas == null)
				throw new ArgumentNullException("reportHandDatas");

			if (!reportHandDatas.Any())
			{
				summary = null;
				return new List<CashSession>();
			}

			var sessions = new List<CashSession>();

			var reportHandDatasFirst = reportHandDatas.First();

			var session0 = new CashSession(reportHandDatasFirst);
			sessions.Add(session0);

			summary = new SessionsSummary
			{
				DateStarts = session0.DateStarts,
				WinningsData = new WinningsData(false, ConfigCurrencies.I.MainCurrency)
			};

			foreach (var hand in reportHandDatas.Skip(1))
			{
				// The gap is measured from the previous hand. With a 30 minute allowance, hands at
				// 10:00, 10:20 and 11:00 give two sessions, since 11:00 is 40 minutes after 10:20.
				if (hand.Date - reportHandDatasFirst.Date < MaxInactiveIntervalInSession)
				{
					session0.DateEnds = hand.Date;
					session0.WinningsData.Add(hand);
					session0.HandDatas.Add(hand);
				}
				else
				{
					summary.TotalLength += session0.Length;
					summary.WinningsData.Add(session0.WinningsData);

					session0 = new CashSession(hand);
					sessions.Add(session0);
				}

				reportHandDatasFirst = hand;
			}

			summary.TotalLength += session0.Length;
			summary.WinningsData.Add(session0.WinningsData);

			return sessions;
		}

		public static List<TournamentSession> GetTournamentSessions(List<Tuple<PlayerTournamentSummary, TournamentInfo>> datas, out TournamentSessionsSummary totalSummary)
		{
			if (datas == null)
				throw new ArgumentNullException("datas");

			if (datas.Count == 0)
			{
				totalSummary = null;
				return new List<TournamentSession>();
			}

			var sessions = new List<TournamentSession>();
			totalSummary = new TournamentSessionsSummary();
			var firstPlayerTournamentSummary = datas.FirstOrDefault(x => x.Item1 != null && x.Item2 != null);
			if (firstPlayerTournamentSummary == null)
			{
				totalSummary = null;
				return sessions;
			}
			var playerTournamentSummary = firstPlayerTournamentSummary.Item1;
			var tournamentInfo = firstPlayerTournamentSummary.Item2;
			var session = new TournamentSession(playerTournamentSummary, tournamentInfo, ConfigCurrencies.I.MainCurrency);

			totalSummary.Add(playerTournamentSummary, tournamentInfo, ConfigCurrencies.I.MainCurrency);
			sessions.Add(session);

			// Skip(1) drops the same first valid pair that started the first session.
			foreach (var item in datas.Where(x => x.Item1 != null && x.Item2 != null).Skip(1))
			{
				var psum = item.Item1;
				var info = item.Item2;
				var startsUtc = session.DateStarts;
				var endsUtc = session.DateEnds;

				// A tournament joins the current session when it overlaps it or starts within the
				// allowance after its end, so one starting before the end always joins. Every
				// valid tournament is added to the total either way.
				if (new DateRange(startsUtc, endsUtc).Intersects(psum.DateStart, psum.DateEnd)
					|| (psum.DateStart - endsUtc) < MaxInactiveIntervalInSession)
					session.Add(psum, info);
				else
				{
					totalSummary.Duration += session.Length;
					sessions.Add(session = new TournamentSession(psum, info, ConfigCurrencies.I.MainCurrency));
				}

				totalSummary.Add(psum, info, ConfigCurrencies.I.MainCurrency);
			}

			if (sessions.Count > 0)
				totalSummary.Duration += sessions.Last().Length;

			return sessions;
		}

		#endregion
	}
}
