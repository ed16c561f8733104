/*
 * Builds a report of the player's tournaments within a chosen date range, with win totals and a
 * rebuy count. Update runs GetRows on a background task while holding a lock on Psd, and applies
 * the rows and totals only if the run was not cancelled. GetRows walks the summaries in the order
 * GetAllSummartiesSortedDescending gives them and keeps only those whose tournament info exists,
 * that pass the active filter and that overlap the range. Selecting a row builds a hands view for
 * that tournament, and the export commands collect hand ids from one row or from every row.
 * BuyInGroupPolicy groups tournaments by buy-in net of rake, rake and currency.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Database.Interfaces;
using ZenreVex.Database.Providers;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Poker;
using Microsoft.Practices.Prism;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Представление последних совершенных турниров.
    /// </summary>
    public class LastTournamentsReportViewModel : ReportViewModel
    {
        /// <summary>
        /// Looked up once per instance; GetRows calls it on the background thread to resolve each
        /// summary's tournament by id, and skips the summary when nothing is found.
        /// </summary>
        private TournamentInfoRepository tournamentInfoRepository = Workflow.Get<TournamentInfoRepository>();

        public LastTournamentsReportViewModel()
        {
            Type = ReportTypes.LastTournaments;
            IsTourney = true;
            // The stored range for this report type is both recorded as last applied and loaded
            // into the dialog, so the first Update reads it through DateRangeDialog.GetModel.
            var dateRange = ConfigReports.I.GetDateRange(Type, true);
            DateRangeDialog.LastAppliedDateRange = dateRange;
            DateRangeDialog.SetModel(dateRange);
            // Created once per instance; the ExportHandsFromRowCommand setter can replace it.
            exportHandsFromRowCommand = new RelayCommand<LastTournamentsReportRow>(ExportHandsFromRow);
        }

        /// <summary>
        /// Строки последних турниров.
        /// </summary>
        public ObservableCollection<LastTournamentsReportRow> Rows
        {
            get { return _rows; }
            set
            {
                _rows = value;
                RaisePropertyChanged("Rows");
            }
        }

        private ObservableCollection<LastTournamentsReportRow> _rows =
            new ObservableCollection<LastTournamentsReportRow>();

        /// <summary>
        /// Представление строк последних турниров.
        /// </summary>
        public ListCollectionView RowsView
        {
            get { return rowsView; }
            set
            {
                rowsView = value;
                RaisePropertyChanged("RowsView");
            }
        }

        private ListCollectionView rowsView;

        /// <summary>
        /// Общая статистика по выигрышам в турнирах.
        /// </summary>
        public TournamentsWinData Summary
        {
            get { return summary; }
            set
            {
                summary = value;
                RaisePropertyChanged("Summary");
            }
        }

        private TournamentsWinData summary;

        /// <summary>
        /// Валюта статистики по выигрышам.
        /// </summary>
        public Currencies SummaryCurrency
        {
            get { return currency; }
            set
            {
                currency = value;
                RaisePropertyChanged("SummaryCurrency");
            }
        }

        private Currencies currency;

        /// <summary>
        /// Сумма ребаев за период.
        /// </summary>
        public int TotalRebuysCount
        {
            get { return totalRebuysCount; }
            set
            {
                totalRebuysCount = value;
                RaisePropertyChanged("TotalRebuysCount");
            }
        }

        private int totalRebuysCount;

        /// <summary>
        /// Представление раздач, сыгранных в турнирах.
        /// </summary>
        public HandsTabsViewModel Hands
        {
            get { return hands; }
            set
            {
                hands = value;
                RaisePropertyChanged("Hands");
            }
        }

        private HandsTabsViewModel hands;

        /// <summary>
        /// Выделенная строка.
        /// </summary>
        public LastTournamentsReportRow SelectedRow
        {
            get { return selectedRow; }
            set
            {
                selectedRow = value;
                RaisePropertyChanged("SelectedRow");

                // Only a non-null selection rebuilds Hands, so clearing the selection keeps the
                // previous hands view. The hands are the TourneysDatas entries with the row's
                // tournament id; when ReportData is null the whole expression is null and that
                // null is passed on.
                if (value != null)
                {
                    Hands = new HandsTabsViewModel(Psd.ReportData?.TourneysDatas
                                .Where(x => x.TournamentId == value.TournamentInfo.Id).ToList(),
                    new SingleFocusedPlayerProvider(Psd.Player), Psd, new BigPotPolicyTournaments());
                }
            }
        }

        private LastTournamentsReportRow selectedRow;

        /// <summary>
        /// Команда: экспортировать раздачи во всех строках.
        /// </summary>
        public ICommand ExportAllHandsCommand =>
            new RelayCommand(async () =>
            {
                // The property body runs on every get, so each read returns a new command; hand
                // ids of all rows are concatenated lazily through GetHandIds.
                await new ExportHandsHelper().ExportWithDialog(Rows.SelectMany(GetHandIds), Workflow.Get<TournamentSummaryRepository>(), true);
            });

        /// <summary>
        /// Команда: экспортировать раздачи из строки.
        /// </summary>
        public RelayCommand<LastTournamentsReportRow> ExportHandsFromRowCommand
        {
            get { return exportHandsFromRowCommand; }
            set { exportHandsFromRowCommand = value; }
        }

        private RelayCommand<LastTournamentsReportRow> exportHandsFromRowCommand;

        /// <summary>
        /// A null row is ignored; otherwise only that row's hand ids, taken from the current
        /// TourneysDatas, are exported.
        /// </summary>
        private async void ExportHandsFromRow(LastTournamentsReportRow row)
        {
            if (row == null) return;

            await new ExportHandsHelper().ExportWithDialog(row.GetReportHandDatas(Psd.ReportData.TourneysDatas).Select(x => x.HandId),
                Workflow.Get<TournamentSummaryRepository>(), true);
        }

        public override async void Update()
        {
            // Without summaries nothing is computed and the IsUpdated and IsUpdating flags are
            // left unchanged.
            if (Psd?.TournamentSummaries == null)
            {
                return;
            }

            IsUpdated = false;
            IsUpdating = true;
            // Selection is cleared before the rows are replaced.
            SelectedRow = null;

            // Each call makes a fresh source; the background loop and the check after the await
            // both read this property rather than a local copy.
            CancellationTokenSource = new CancellationTokenSource();

            TournamentsWinData summary = null;
            int rebuysCount = 0;
            
            // The out values are written by GetRows into the captured locals inside the task, so
            // they hold the computed totals once the await returns.
            List<LastTournamentsReportRow> rowsData = await Task<List<LastTournamentsReportRow>>.Factory.StartNew(() =>
            {
                lock (Psd)
                {
                    return GetRows(Psd.TournamentSummaries.GetAllSummartiesSortedDescending(), DateRangeDialog.GetModel(),
                    CancellationTokenSource.Token, FilterState.ActiveFilter,
                    out summary, out rebuysCount)?.ToList();
                }
            });

            // GetRows returns null when cancellation is seen mid-loop, and a cancellation after it
            // finished also skips the assignment, so partial or stale results never reach the
            // bound properties.
            if (rowsData != null && !CancellationTokenSource.IsCancellationRequested)
            {
                Rows.Clear();
                Rows.AddRange(rowsData);
                Summary = summary;
                // Safe to dereference here because GetRows assigns summary before the loop
                // whenever it returns rows.
                SummaryCurrency = summary.Currency;
                TotalRebuysCount = rebuysCount;
            }

            IsUpdating = false;
            IsUpdated = true;
        }

        private List<LastTournamentsReportRow> GetRows(IEnumerable<PlayerTournamentSummary> summaries, ReportDateRange dateRange,
            CancellationToken cancellationToken, ReportFilter filter, out TournamentsWinData summary, out int rebuysCount)
        {
            List<LastTournamentsReportRow> result = new List<LastTournamentsReportRow>();
            summary = new TournamentsWinData();
            rebuysCount = 0;

            // A null filter counts as hitting all tournaments, which also keeps
            // filter.HitsTournament from being called on null.
            bool hitsAllTournaments = filter?.HitsAllTournaments() ?? true;

            foreach (PlayerTournamentSummary summaryData in summaries)
            {
                // Checked once per summary; returning null discards any rows already built.
                if (cancellationToken.IsCancellationRequested) return null;

                TournamentInfo tournamentInfo = tournamentInfoRepository.Get(summaryData.TournamentId);
                if (tournamentInfo == null) continue;

                if (hitsAllTournaments || filter.HitsTournament(summaryData, tournamentInfo))
                {
                    // Overlap rather than containment is tested, so a tournament that starts
                    // before the range and ends inside it is still counted.
                    if (dateRange.Intersects(summaryData.DateStart, summaryData.DateEnd))
                    {
                        // Totals and rebuys accumulate only for rows that are actually added, so
                        // they always match the listed rows.
                        summary.Add(summaryData, tournamentInfo, ConfigCurrencies.I.MainCurrency);
                        rebuysCount += summaryData.RebuysCount;

                        // A missing result is shown as 0 in the row, e.g. NetWon null gives NetWon
                        // = 0d, while the summary total is computed by summary.Add on its own.
                        double? netWon = summaryData.NetWon(tournamentInfo);

                        result.Add(new LastTournamentsReportRow()
                        {
                            NetWon = netWon.HasValue ? netWon.Value : 0d,
                            Summary = summaryData,
                            TournamentInfo = tournamentInfo,
                            Type = TournamentType.FromTournamentInfo(tournamentInfo)
                        });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Used by ExportAllHandsCommand; it reads Psd.ReportData directly, unlike SelectedRow
        /// which tolerates a null ReportData.
        /// </summary>
        private IEnumerable<int> GetHandIds(LastTournamentsReportRow row)
        {
            return row.GetReportHandDatas(Psd.ReportData.TourneysDatas).Select(x => x.HandId);
        }
    }

    /// <summary>
    /// Groups tournament summaries by a BuyinRake key built from the tournament info; the summary
    /// argument does not affect the group.
    /// </summary>
    public class BuyInGroupPolicy : ITournamentSummaryGroupPolicy
    {
        /// <summary>
        /// Метод получает группу, в которую попадает комбинация переданных значений.
        /// </summary>
        public object GetGroup(PlayerTournamentSummary summary, TournamentInfo tournamentInfo)
        {
            // Buy-in is stored net of rake and both are rounded to two places, e.g. BuyIn 11 and
            // Rake 1 give BuyIn 10 and Rake 1; when BuyIn has no value both fields are null and
            // only the currency distinguishes the group.
            return new BuyinRake()
            {
                BuyIn = tournamentInfo.BuyIn.HasValue ? ((double)(tournamentInfo.BuyIn - tournamentInfo.Rake).Value).Rounded(2) : null,
                Rake = tournamentInfo.BuyIn.HasValue ? Math.Round(tournamentInfo.Rake.Value, 2) : null,
                Currency = tournamentInfo.Currency
            };
        }
    }
}
