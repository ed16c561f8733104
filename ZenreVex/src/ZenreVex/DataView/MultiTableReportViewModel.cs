/*
 * Builds a winnings report with one row per number of tables the player had active when each hand
 * was played. Hands in the date range are walked once each, with duplicates removed by hand id. A
 * table counts as active while its latest hand is within HandsFlowHelper.MaxHandInterval of the
 * current hand. Each hand that passes the active filter is added to the row for its table count
 * and to the summary.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZenreVex.DataView
{
	/// <summary>
	/// отчет по распределению winnings по количеству столов на которых сыграл игрок за один заход с этим столом
	/// </summary>
	public class MultiTableReportViewModel : WinningsReportViewModel
	{
		public MultiTableReportViewModel(bool isTourney, IPlayersProvider players)
			: base(ReportTypes.MultiTable, null, null, isTourney, players, null, null)
		{

		}

		protected override List<WinningsReportRow> GetRows(PlayerReportData playerReportData, CancellationToken cancellationToken, ReportDateRange dateRange, IReportGroupPolicy reportGroupPolicy, out WinningsData summary)
		{
			Dictionary<int, DateTime> activeTables = new Dictionary<int, DateTime>();
			summary = new WinningsData(this.IsTourney, Config.ConfigCurrencies.I.MainCurrency);

			HashSet<long> handIds = new HashSet<long>();

			Dictionary<int, WinningsReportRow> rowsDict = new Dictionary<int, WinningsReportRow>();

			var filter = FilterState.ActiveFilter;
			// With no active filter, or one that excludes nothing, reportFilterHelper stays null
			// and every hand is accepted without per-hand checks.
			bool hitsAllHands = filter == null || (IsTourney ? filter.HitsAllHands() : filter.ReportHandDataFilter.HitsAllHands());

			ReportFilterHelper reportFilterHelper = hitsAllHands ? null : new ReportFilterHelper(filter, IsTourney, Psd);

			var handDatas = (IsTourney ? playerReportData.TourneysDatas : playerReportData.CashDatas).Where(x => dateRange.Hits(x.Date));

			foreach (var handData in handDatas)
			{
				if (this.CancellationTokenSource.IsCancellationRequested)
					return null;

				if (handIds.Contains(handData.HandId))
					continue;

				handIds.Add(handData.HandId);

				// The current table's time is stored before pruning, so its gap is zero and
				// tablesCount is always at least 1.
				activeTables.AddOrSet(handData.TableNameMask, handData.Date);

				var inactiveTables = new List<int>();

				foreach (var pair in activeTables)
				{
					// Each table, the current one included, whose latest hand is more than
					// MaxHandInterval before this hand is dropped.
					if (handData.Date - pair.Value > HandsFlowHelper.MaxHandInterval)
					{
						inactiveTables.Add(pair.Key);
					}
				}

				inactiveTables.ForEach(x => activeTables.Remove(x));

				int tablesCount = activeTables.Count;

				// Table tracking above runs for every hand, so hands the filter rejects still keep
				// their tables active for later hands.
				if (hitsAllHands || reportFilterHelper.ProcessReportHandData(handData))
				{
					if (rowsDict.TryGetValue(tablesCount, out WinningsReportRow traitGroup))
					{
						//добавляем к существующей статистике
						traitGroup.WinningsData.Add(handData);
						traitGroup.ReportHandDatas.Add(handData);
					}
					else
					{
						//создаем новую статистику
						rowsDict.Add(tablesCount, new WinningsReportRow()
						{
							Title = tablesCount,
							ReportHandDatas = new List<ReportHandData>() { handData },
							WinningsData = new WinningsData(handData)
						});
					}
					summary.Add(handData);
				}
			}
			return rowsDict.Values.ToList();
		}
	}
}
