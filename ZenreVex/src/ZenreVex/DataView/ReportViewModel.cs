/*
 * Base view model shared by the reports: it holds a report's type, cash-or-tournament flag, date
 * range dialog and filter state, and restarts data loading when the filters or the date range
 * change. Each change is written to ConfigReports under the report type and the tourney flag, and
 * the config is saved. Then any update still running is cancelled through the public
 * CancellationTokenSource, IsUpdated is cleared and the derived class's Update runs. Only
 * IsUpdating and IsUpdated call RaisePropertyChanged, so changes to the other properties are not
 * announced.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.Reports;

namespace ZenreVex.DataView
{
    public abstract partial class ReportViewModel : ObservableObject, IReportFiltersStateChangedObserver
    {
        private ReportTypes type;
        private ReportDateRangeViewModel dateRangeDialog;
        private bool isUpdatingCanceled;
        /// <summary>
        /// This is a public field rather than a property; CancelUpdating does nothing while it is
        /// null.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource;
        private bool isTourney;
        private PlayerStatisticsData psd;
        private string name;
        private object tag;
        private bool isUpdating;
        private bool isUpdated;
        private ReportFilterStateViewModel filterState;

        /// <summary>
        /// Method is called when filters state or date range is changed
        /// </summary>
        public abstract void Update();

        public ReportTypes Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return type; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { type = value; }
        }

        public ReportDateRangeViewModel DateRangeDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return dateRangeDialog; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { dateRangeDialog = value; }
        }

        public bool IsUpdatingCanceled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isUpdatingCanceled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isUpdatingCanceled = value; }
        }

        public bool IsTourney
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isTourney; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isTourney = value; }
        }

        public PlayerStatisticsData Psd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return psd; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { psd = value; }
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { name = value; }
        }

        /// <summary>
        /// RaisePropertyChanged is called on every set, even when the value is unchanged.
        /// </summary>
        public bool IsUpdating
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isUpdating; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isUpdating = value;
                RaisePropertyChanged(nameof(IsUpdating));
            }
        }


        public bool IsUpdated
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isUpdated; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isUpdated = value;
                RaisePropertyChanged(nameof(IsUpdated));
            }
        }

        public ReportFilterStateViewModel FilterState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return filterState; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { filterState = value; }
        }

        /// <summary>
        /// Stores the chosen range for this report type, kept separately for cash and tournaments,
        /// then follows the same restart sequence as a filter change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateDateRange(ReportDateRange range)
        {
            ConfigReports.I.SetDateRange(Type, range, IsTourney);

            ConfigReports.I.Save();

            // IsUpdated being false here means the previous load has not finished, so that load is
            // cancelled first. The check must come before IsUpdated is reset, because after the
            // reset it can no longer tell whether a load was in progress.
            if (IsUpdated == false)
                CancelUpdating();
            IsUpdated = false;
            Update();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CancelUpdating()
        {
            CancellationTokenSource?.Cancel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Type.ToString();
        }

        /// <summary>
        /// When requiresDataUpdate is false, the new filters are only stored and saved, and the
        /// current data is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnReportFiltersStateChanged(ReportFiltersStateInfo state,
            bool requiresDataUpdate = true)
        {
            // The two branches differ only in the tourney flag, so cash and tournament filters are
            // stored separately for the same report type.
            if (!IsTourney)
            {
                ConfigReports.I.SetLastFiltersInfo(Type, false, state);
            }
            else
            {
                ConfigReports.I.SetLastFiltersInfo(Type, true, state);
            }

            // The config is saved before any update starts, so the stored filters do not depend on
            // whether the update finishes.
            ConfigReports.I.Save();

            if (requiresDataUpdate)
            {
                if (IsUpdated == false)
                    CancelUpdating();

                IsUpdated = false;
                Update();
            }
        }
    }
}
