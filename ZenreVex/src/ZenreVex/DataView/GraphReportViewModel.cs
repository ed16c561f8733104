/*
 * Builds the win graph for the report. The constructor restores the saved date range for the
 * Graphs report type into the date-range dialog. Update then filters the shared hand data off the
 * UI thread and publishes a loaded WinGraphReportViewModel through WinGraph, which raises change
 * notification.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZenreVex.Config;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
	public class GraphReportViewModel : ReportViewModel
	{
		/// <summary>
		/// The graph of the player's cash hands within the date range last applied to the cash graphs (its filters are
		/// kept under its type, Graphs).
		/// </summary>
		public GraphReportViewModel()
		{
			Type = ReportTypes.Graphs;
			var dateRange = ConfigReports.I.GetDateRange(Type, false);
			DateRangeDialog.LastAppliedDateRange = dateRange;
			DateRangeDialog.SetModel(dateRange);
		}

		public WinGraphReportViewModel WinGraph
		{
			get => _winGraph;
			set
			{
				_winGraph = value;
				RaisePropertyChanged(nameof(WinGraph));
			}
		}

		public override async void Update()
		{
			// Nothing happens until report data exists, and the updating flags are left as they
			// were.
			if (Psd?.ReportData == null) return;

			IsUpdated = false;
			IsUpdating = true;
			CancellationTokenSource = new CancellationTokenSource();

			var filter = FilterState.ActiveFilter;
			// With no active filter, or one that accepts every hand, no helper is built and each
			// hand passes this test, so the per-hand check is skipped.
			bool isFilterHitsAllHands = filter == null || (IsTourney ? filter.HitsAllHands() : filter.ReportHandDataFilter.HitsAllHands());
			var reportFilterHelper = isFilterHitsAllHands ? null : new ReportFilterHelper(filter, IsTourney, Psd);
			var dateRange = DateRangeDialog.GetModel();

			var task = Task<WinGraphReportViewModel>.Factory.StartNew(() =>
			{
				List<ReportHandData> reportHandDatas;
				// Psd is locked only while the matching hands are read into a list, so building
				// and loading the graph run outside the lock.
				lock (Psd)
				{
					var data = Psd.ReportData.CashDatas;
					if (IsTourney)
					{
						data = Psd.ReportData.TourneysDatas;
					}

					reportHandDatas = data.Where(x => (isFilterHitsAllHands || reportFilterHelper.ProcessReportHandData(x))
													  && dateRange.Hits(x.Date)).ToList();
				}
				var model = new WinGraphReportViewModel(reportHandDatas, IsTourney);
				model.Load();
				return model;
			});

			WinGraph = await task;

			// IsUpdated becomes true only after WinGraph has been set.
			IsUpdating = false;
			IsUpdated = true;
		}

		private WinGraphReportViewModel _winGraph;
	}
}
