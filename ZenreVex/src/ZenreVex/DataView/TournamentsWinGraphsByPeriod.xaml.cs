/*
 * Builds a tab control of tournament win graphs for four periods: all time, six months, three
 * months and last month. GeneratePlayerTourneyLists fills two lists per period, one of tournament
 * summaries and one of tournament hand records, by the number of days between each item's date and
 * now. CreateTabs then adds one tab for each period that has any summaries. Each tab wraps a graph
 * view in a LoadingControl, and one view model serves as both. DoWork queues CreateTabs on the UI
 * dispatcher, so the lists must be filled before it runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Properties;
using ObteTia;

namespace ZenreVex.DataView
{
    public class TournamentsWinGraphsByPeriod : MaterialTabControl
    {
        /// <summary>
        /// Source of the tournament hand records (TourneysDatas) that are split into the per-period
        /// hand lists.
        /// </summary>
        private readonly PlayerReportData playerReportData;
        /// <summary>
        /// Lazy defers creating the style until CreateTabs first reads Value.
        /// </summary>
        private readonly Lazy<Style> ManualPopupStyle;
        /// <summary>
        /// Summary lists per period. The periods nest, so each shorter period's list is a subset of
        /// the longer one's, and one summary can appear in several lists.
        /// </summary>
        private List<PlayerTournamentSummary> m_AllTime,
                m_SixMonths,
                m_ThreeMonths,
                m_LastMonth;
        /// <summary>
        /// Hand records per period. Each list is passed to the view model together with the summary
        /// list for the same period.
        /// </summary>
        private List<ReportHandData> m_AllTimeHd,
                m_SixMonthsHd,
                m_ThreeMonthsHd,
                m_LastMonthHd;

        private void GeneratePlayerTourneyLists(PlayerTournamentSummaries playerTournamentSummaries)
        {
            // Items are appended in iteration order, so every period list keeps the order returned
            // by GetAllSummariesSorted.
            foreach (PlayerTournamentSummary pts in playerTournamentSummaries.GetAllSummariesSorted())
            {
                // TotalDays is fractional. For example, a tournament that started 30.5 days ago is
                // under 31, so it lands in all four lists.
                TimeSpan dif = DateTime.Now - pts.DateStart;
                double daysAgo = dif.TotalDays;
                m_AllTime.Add(pts);
                if (daysAgo < 182)
                {
                    m_SixMonths.Add(pts);
                }
                if (daysAgo < 92)
                {
                    m_ThreeMonths.Add(pts);
                    // Nesting this check is enough because anything under 31 days is also under
                    // 92. A tournament from 40 days ago goes into all time, six months and three
                    // months, but not last month.
                    if (daysAgo < 31)
                    {
                        m_LastMonth.Add(pts);
                    }
                }
            }

            foreach (var reportHandData in playerReportData.TourneysDatas)
            {
                TimeSpan dif = DateTime.Now - reportHandData.Date;
                double daysAgo = dif.TotalDays;
                m_AllTimeHd.Add(reportHandData);
                if (daysAgo < 182)
                {
                    m_SixMonthsHd.Add(reportHandData);
                }
                if (daysAgo < 92)
                {
                    m_ThreeMonthsHd.Add(reportHandData);
                }
                // Unlike the summary loop, this check is not nested, but the result is the same
                // because 31 is less than 92.
                if (daysAgo < 31)
                {
                    m_LastMonthHd.Add(reportHandData);
                }
            }
        }

        /// <summary>
        /// Sets control properties and Items, so it must run on the UI thread, which DoWork
        /// arranges. It also needs GeneratePlayerTourneyLists to have filled the lists first.
        /// </summary>
        private void CreateTabs()
        {
            Background = "#2c2c2c".ToBrush();
            Style = ManualPopupStyle.Value;
            MinWidth = 800;
            MinHeight = 600;

            // Only the summary count decides whether a tab is added, so hand records alone for a
            // period never produce a tab.
            if (m_AllTime.Count > 0)
            {
                var viewModel = new TournamentsWinGraphViewModel(m_AllTime, m_AllTimeHd,
                        ConfigCurrencies.I.MainCurrency, null);
                // The same view model is the graph's DataContext and the LoadingControl's
                // IRequireLoad, so one object both supplies the data and drives loading.
                Items.Add(new TabItem
                {
                    Header = Properties.Common.AllTime,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = viewModel
                        },
                        IRequireLoad = viewModel
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            if (m_SixMonths.Count > 0)
            {
                var viewModel = new TournamentsWinGraphViewModel(m_SixMonths, m_SixMonthsHd,
                        ConfigCurrencies.I.MainCurrency, null);
                Items.Add(new TabItem
                {
                    Header = Properties.Common.SixMonths,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = viewModel
                        },
                        IRequireLoad = viewModel
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            if (m_ThreeMonths.Count > 0)
            {
                var viewModel = new TournamentsWinGraphViewModel(m_ThreeMonths, m_ThreeMonthsHd,
                        ConfigCurrencies.I.MainCurrency, null);
                Items.Add(new TabItem
                {
                    Header = Properties.Common.ThreeMonths,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = viewModel
                        },
                        IRequireLoad = viewModel
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            if (m_LastMonth.Count > 0)
            {
                var viewModel = new TournamentsWinGraphViewModel(m_LastMonth, m_LastMonthHd,
                        ConfigCurrencies.I.MainCurrency, null);
                Items.Add(new TabItem
                {
                    Header = Properties.Common.LastMonth,
                    Content = new LoadingControl
                    {
                        Content = new TournamentsWinGraphView
                        {
                            DataContext = viewModel
                        },
                        IRequireLoad = viewModel
                    }.WithMargin(20, 20, 20, 20)
                });
            }
        }

        /// <summary>
        /// Queues CreateTabs on the dispatcher at Normal priority and returns the operation so the
        /// caller can wait for or track tab creation.
        /// </summary>
        private DispatcherOperation DoWork(Task task)
        {
            return DispatcherHelper.Invoke(CreateTabs, DispatcherPriority.Normal);
        }
    }
}
