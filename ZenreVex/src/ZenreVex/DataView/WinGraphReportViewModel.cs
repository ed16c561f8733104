/*
 * Backs a single win graph over a fixed list of hand records, turning the current options into a
 * WinGraphViewModel and a summary. The options start from ConfigWinGraphOptions for either cash or
 * tournament graphs. Each change to them is saved and then causes either the ReloadRequested event
 * or a local background reload. Load sets IsLoading around the computation so bindings can show
 * progress.
 */
namespace ZenreVex.DataView
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using System.Threading.Tasks;

    using global::Common;
    using ZenreVex.Common;
    using ZenreVex.DataModel;
    using ZenreVex.Properties;

    using Range = ZenreVex.Common.Range;

    public class WinGraphReportViewModel : ObservableObject, IRequireLoad
    {
        private readonly List<ReportHandData> _graphPointDatas;
        private readonly bool _isTourneysGraph;

        private object _summaryDetails;
        private bool _isLoading = true;
        private bool _isSummaryVisible = true;

        private WinGraphOptionsViewModel _winGraphOptions;
        private WinGraphViewModel _graph;

        public event Action ReloadRequested;

        /// <summary>
        /// Throws on a null list. The list is kept by reference, so later changes the caller makes
        /// to it show up on the next Load.
        /// </summary>
        public WinGraphReportViewModel(List<ReportHandData> graphPointDatas, bool isTourneysGraph)
        {
            if (graphPointDatas == null)
            {
                throw new System.ArgumentNullException(nameof(graphPointDatas));
            }

            _graphPointDatas = graphPointDatas;
            _isTourneysGraph = isTourneysGraph;

            // The options are assigned through the property before the handler is attached, and
            // that setter raises no change notification.
            WinGraphOptions = new WinGraphOptionsViewModel(ConfigWinGraphOptions.I.GetOptions(isTourneysGraph), isTourneysGraph, true, null);
            WinGraphOptions.PropertyChanged += WinGraphOptionsPropertyChanged;
        }

        public object SummaryDetails
        {
            get => _summaryDetails;
            set
            {
                _summaryDetails = value;
                RaisePropertyChanged(nameof(SummaryDetails));
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        /// <summary>
        /// Unlike SummaryDetails, IsLoading and Graph, this setter and the WinGraphOptions setter
        /// raise no PropertyChanged, so bindings see only the first value.
        /// </summary>
        public bool IsSummaryVisible
        {
            get => _isSummaryVisible;
            set => _isSummaryVisible = value;
        }

        public WinGraphOptionsViewModel WinGraphOptions
        {
            get => _winGraphOptions;
            set => _winGraphOptions = value;
        }

        public WinGraphViewModel Graph
        {
            get => _graph;
            set
            {
                _graph = value;
                RaisePropertyChanged(nameof(Graph));
            }
        }

        /// <summary>
        /// Runs on every property change of the options object.
        /// </summary>
        private async void WinGraphOptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var options = WinGraphOptions.GetModel();
            // A state with no graph shown is neither saved nor drawn, so the stored config never
            // holds one.
            if (!options.IsAnyGraphShown())
            {
                return;
            }

            ConfigWinGraphOptions.I.SetOptions(options, _isTourneysGraph).Save();

            // A subscriber takes over the reload, and this instance then skips its own LoadAsync.
            if (ReloadRequested != null)
            {
                ReloadRequested.Invoke();
                return;
            }

            await LoadAsync();
        }

        /// <summary>
        /// Static, so it can build a graph from any options and data without an instance.
        /// </summary>
        public static WinGraphViewModel GetGraph(
            WinGraphOptions winGraphOptions,
            List<ReportHandData> graphPointDatas,
            out WinGraphSummary summary)
        {
            var viewData = WinGraphHelper.GetWinGraphViewData(
                graphPointDatas,
                winGraphOptions,
                out summary,
                1000);

            // The horizontal range runs from 0 to HandsCount. The amount range is used as it is
            // for BigBlind and Chip, and for every other unit it goes through Divide(100).
            return new WinGraphViewModel(
                viewData.WinGraphPoints,
                viewData.VerticalGridLines,
                viewData.HorizontalGridLines,
                Poker.Hand,
                winGraphOptions.AmountUnits.ToAbbreviation(),
                new Range(0, viewData.HandsCount),
                (winGraphOptions.AmountUnits == AmountUnits.BigBlind
                || winGraphOptions.AmountUnits == AmountUnits.Chip)
                ? viewData.AmountRange
                : viewData.AmountRange.Divide(100),
                winGraphOptions);
        }

        public Task LoadAsync()
        {
            // Task.Factory.StartNew uses the current TaskScheduler, so Load's property changes may
            // be raised off the UI thread.
            return Task.Factory.StartNew(Load);
        }

        public void Load()
        {
            // If GetGraph throws, IsLoading is left true.
            IsLoading = true;

            Graph = GetGraph(WinGraphOptions.GetModel(), _graphPointDatas, out var summary);
            SummaryDetails = summary;

            IsLoading = false;
        }

        /// <summary>
        /// Unlike LoadAsync, this runs Load synchronously on the calling thread.
        /// </summary>
        public void Reload()
        {
            this.Load();
        }
    }
}
