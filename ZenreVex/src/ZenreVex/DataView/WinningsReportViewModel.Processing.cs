/*
 * Rebuilds the winnings report on a background task by walking the player's cash or tourney hands
 * and keeping those that pass the active filter and the date range. Each kept hand is grouped by
 * the group policy into one row per group and also added to a running summary. Update clears the
 * selection, starts a new cancellation source and runs GetRows under a lock on Psd and then on the
 * report data's lock object. It swaps in the new rows only when GetRows was not cancelled.
 * Selecting a row builds a graph from that row's hands, and the export and show handlers pass the
 * hands of one row or of every row.
 */
namespace ZenreVex.DataView
{
    using Common;
    using ZenreVex.Common;
    using ZenreVex.Config;
    using ZenreVex.DataModel;
    using ZenreVex.Database.Providers;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Database;
    using global::Common;
    using Microsoft.Practices.Prism;

    public partial class WinningsReportViewModel
    {
        /// <summary>
        /// async void, so callers cannot await it; it returns early without touching the status
        /// flags when there is no report data.
        /// </summary>
        public override async void Update()
        {
            if (Psd?.ReportData == null)
            {
                return;
            }

            IsUpdated = false;
            IsUpdating = true;
            SelectedRowGraph = null;
            SelectedRow = null;
            // GetRows checks this token once per hand and returns null as soon as cancellation is
            // requested.
            CancellationTokenSource = new CancellationTokenSource();

            // Assigned through the out parameter inside the task and read only after the await, so
            // it is complete when it is used.
            WinningsData summary = null;
            var rows = await Task<List<WinningsReportRow>>.Factory.StartNew(() =>
            {
                lock (Psd)
                {
                    return GetRows(
                        Psd.ReportData,
                        CancellationTokenSource.Token,
                        DateRangeDialog.GetModel(),
                        groupPolicy,
                        out summary);
                }
            });

            // A null result means the run was cancelled, so the previous rows and summary are kept
            // while the flags are still reset.
            if (rows != null)
            {
                Rows.Clear();
                Rows.AddRange(rows);
                Summary = summary;
            }

            IsUpdating = false;
            IsUpdated = true;
        }

        private async void UpdateSelectedRowGraph(WinningsReportRow row)
        {
            if (row == null)
            {
                SelectedRowGraph = null;
                return;
            }

            // The graph is assigned before LoadAsync, so bound views already see it while it
            // loads.
            SelectedRowGraph = new WinGraphReportViewModel(row.ReportHandDatas, IsTourney);
            await SelectedRowGraph.LoadAsync();
        }

        protected virtual List<WinningsReportRow> GetRows(
            PlayerReportData playerReportData,
            CancellationToken cancellationToken,
            ReportDateRange dateRange,
            IReportGroupPolicy reportGroupPolicy,
            out WinningsData summary)
        {
            // Keyed by the group value, so each distinct group yields exactly one row. Rows come
            // back in the dictionary's enumeration order, and no sorting is done here.
            var orderedRows = new Dictionary<object, WinningsReportRow>();
            summary = new WinningsData(IsTourney, ConfigCurrencies.I.MainCurrency);
            var reportCurrentFilters = FilterState.ActiveFilter;
            // The filter is used only when one is active and does not match every hand. Tourney
            // reports test the filter itself, while cash reports test its ReportHandDataFilter.
            var useFilter = reportCurrentFilters != null
                && !(IsTourney
                    ? reportCurrentFilters.HitsAllHands()
                    : reportCurrentFilters.ReportHandDataFilter.HitsAllHands());
            ReportFilterHelper reportFilterHelper = useFilter
                ? new ReportFilterHelper(reportCurrentFilters, IsTourney, this.Psd)
                : null;

            lock (playerReportData.LockObject)
            {
                foreach (ReportHandData reportHandData in IsTourney ? playerReportData.TourneysDatas : playerReportData.CashDatas)
                {
                    // force exit
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // Returning null rather than a partial list tells Update to keep the old
                        // rows.
                        return null;
                    }

                    // process filter
                    if (!useFilter || reportFilterHelper.ProcessReportHandData(reportHandData))
                    {
                        //check date
                        if (!dateRange.Hits(reportHandData.Date))
                            continue;
                        
                        // A null group drops the hand from both the rows and the summary, because
                        // summary.Add comes later in the loop.
                        object groupResult = reportGroupPolicy.GetGroup(reportHandData);
                        if (groupResult == null) continue;

                        // For example, hands grouped A, A, B give two rows: row A holds two hands,
                        // row B holds one, and the summary holds all three.
                        if (orderedRows.TryGetValue(groupResult, out WinningsReportRow value))
                        {
                            //add
                            value.WinningsData.Add(reportHandData);
                            value.ReportHandDatas.Add(reportHandData);
                        }
                        else
                        {
                            orderedRows.Add(groupResult, new WinningsReportRow()
                            {
                                Title = groupResult,
                                WinningsData = new WinningsData(reportHandData),
                                ReportHandDatas = new List<ReportHandData>()
                                {
                                    reportHandData
                                },
                            });
                        }

                        //add to summary
                        summary.Add(reportHandData);
                    }
                }
            }

            var resultSource = orderedRows.Values;
            return resultSource.ToList();
        }

        private async void ExportAllHandsExecute()
        {
            // Flattens the hand ids of every current row, in row order.
            var handIds = Rows.SelectMany(x => x.ReportHandDatas.Select(y => y.HandId)).ToList();
            await new ExportHandsHelper().ExportWithDialog(handIds, Workflow.Get<TournamentSummaryRepository>(), true);
        }

        private async void ExportHandsFromRowExecute(WinningsReportRow row)
        {
            if (row == null)
            {
                return;
            }

            var handIds = row.ReportHandDatas.Select(x => x.HandId).ToList();
            await new ExportHandsHelper().ExportWithDialog(handIds, Workflow.Get<TournamentSummaryRepository>(), true);
        }

        private void ShowHandsExecute(WinningsReportRow row)
        {
            if (row == null)
            {
                return;
            }

            // The hands window is centered at the mouse and opened non-modally with Show.
            var window = WindowPositionHelper.SetOpenInCenterMouse(new HandsTabsWindow
            {
                DataContext = new HandsTabsViewModel(row.ReportHandDatas,
                    new HandList.FirstHitePlayerProvider(this.Players),
                    Psd,
                    null)
            });
            window.Show();
        }
    }
}
