/*
 * Sorts a player's cash hand records into four nested time windows by their age against the
 * current local time, then builds one tab per non-empty window, each holding a win graph.
 * SetGraphDatas fills the four lists under the data's lock, and AddGraphs reads them afterwards,
 * so the lists must be filled first. The Task overload sends AddGraphs to the dispatcher, because
 * it creates WPF elements and sets this control's properties. Tabs are added in the order all
 * time, six months, three months, last month, and empty windows are skipped.
 */
namespace ZenreVex.DataView
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    using global::Common;
    using ZenreVex.Common;
    using ZenreVex.DataModel;
    using ZenreVex.Properties;

    using ObteTia;

    public class CashGraphsByPeriods : MaterialTabControl
    {
        /// <summary>
        /// FindResource runs on first access to Value, not at construction, and the style found is
        /// reused for this instance.
        /// </summary>
        private readonly Lazy<Style> ManualPopupStyle =
           new Lazy<Style>(() => (Style)Application.Current.FindResource("ManualPopupStyle"));

        /// <summary>
        /// Holds only records younger than 92 days, and its tab is headed ThreeMonths.
        /// </summary>
        private List<ReportHandData> _threeMonthOneYearInfo;
        private List<ReportHandData> _sixMonthsInfo;
        private List<ReportHandData> _monthInfo;
        private List<ReportHandData> _allTime;

        private void SetGraphDatas(PlayerReportData graphData)
        {
            // Enumerating inside the lock keeps code that takes the same lock from changing
            // CashDatas during the loop.
            lock (graphData.LockObject)
            {
                foreach (var data in graphData.CashDatas)
                {
                    // The windows are nested by age: a 20-day-old record goes into all four lists,
                    // and a 100-day-old one goes only into _allTime and _sixMonthsInfo.
                    var timeDiff = DateTime.Now - data.Date;
                    var daysDiff = timeDiff.TotalDays;

                    if (daysDiff < 31)
                    {
                        _monthInfo.Add(data);
                    }

                    _allTime.Add(data);

                    if (daysDiff < 182)
                    {
                        _sixMonthsInfo.Add(data);
                        
                        // This check sits inside the 182-day branch because every age under 92
                        // days is also under 182.
                        if (daysDiff < 92)
                            _threeMonthOneYearInfo.Add(data);
                    }
                }
            }
        }

        private void AddGraphs()
        {
            // Sets the appearance of the tab control itself, which is why this has to run on the
            // UI thread.
            Background = "#2c2c2c".ToBrush();
            Style = ManualPopupStyle.Value;
            MinWidth = 800;
            MinHeight = 600;

            // An empty window gets no tab, so the control can hold anywhere from zero to four
            // tabs.
            if (_allTime.Count > 0)
            {
                // Passing false selects the cash graph options rather than the tournament ones.
                var winGraphReportContent = new WinGraphReportViewModel(_allTime, false);

                // The same view model is both the displayed content and the LoadingControl's
                // IRequireLoad.
                Items.Add(new TabItem
                {
                    Header = Common.AllTime,
                    Content = new LoadingControl
                    {
                        Content = new ContentControl()
                        {
                            Content = winGraphReportContent
                        },
                        IRequireLoad = winGraphReportContent
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            if (_sixMonthsInfo.Count > 0)
            {
                var winGraphReportContent = new WinGraphReportViewModel(_sixMonthsInfo, false);

                Items.Add(new TabItem
                {
                    Header = Common.SixMonths,
                    Content = new LoadingControl
                    {
                        Content = new ContentControl
                        {
                            Content = winGraphReportContent
                        },
                        IRequireLoad = winGraphReportContent
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            if (_threeMonthOneYearInfo.Count > 0)
            {
                var winGraphReportContent = new WinGraphReportViewModel(_threeMonthOneYearInfo, false);

                Items.Add(new TabItem
                {
                    Header = Common.ThreeMonths,
                    Content = new LoadingControl
                    {
                        Content = new ContentControl
                        {
                            Content = winGraphReportContent
                        },
                        IRequireLoad = winGraphReportContent
                    }.WithMargin(20, 20, 20, 20)
                });
            }

            if (_monthInfo.Count > 0)
            {
                var winGraphReportContent = new WinGraphReportViewModel(_monthInfo, false);

                Items.Add(new TabItem
                {
                    Header = Common.LastMonth,
                    Content = new LoadingControl
                    {
                        Content = new ContentControl
                        {
                            Content = winGraphReportContent
                        },
                        IRequireLoad = winGraphReportContent
                    }.WithMargin(20, 20, 20, 20)
                });
            }
        }

        /// <summary>
        /// Queues AddGraphs on the dispatcher at Normal priority and returns the operation so the
        /// caller can track its completion.
        /// </summary>
        private DispatcherOperation AddGraphs(Task task)
        {
            return DispatcherHelper.Invoke(AddGraphs, DispatcherPriority.Normal);
        }
    }
}
