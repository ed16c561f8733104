/*
 * Keeps an editable report filter as three child view models (hand-data filter, tournament-info
 * filter, rebuys range) and turns their change callbacks into one ReportFilterChanged event.
 * SetModel builds or refreshes the children from a ReportFilter and passes this object to them,
 * which implements all three observer interfaces. GetModel copies the children's state back into a
 * given model. The isLoadingModel flag is shared by SetModel and the three callbacks, so no event
 * is raised while SetModel is rebuilding.
 */
using Common;
using System;
using ZenreVex.Common;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataView
{
    public partial class ReportFilterViewModel : ViewModelBase<ReportFilter>, 
        IReportHandDataFilterChangedObserver, ITournamentFilterChangedObserver, IRangeChangedObserver
    {
        /// <summary>
        /// True only while SetModel runs; the observer callbacks check it before raising
        /// ReportFilterChanged.
        /// </summary>
        private bool isLoadingModel;
        private bool isTournamentInfoFilterVisible;
        private bool isReportHandDataFilterVisible;
        private ReportHandDataFilterViewModel reportHandDataFilter;
        private TournamentInfoFilterViewModel tournamentInfoFilter;
        private RangeViewModel rebuysRange;
        
        /// <summary>
        /// Raised with the result of base.GetModel() after a child reports a change outside of
        /// SetModel.
        /// </summary>
        public event Action<ReportFilter> ReportFilterChanged;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ReportFilter model)
        {
            // The flag is set before any child is created or updated, so callbacks fired during
            // construction or SetModel do not raise the event.
            this.isLoadingModel = true;
            this.ReportHandDataFilter = new ReportHandDataFilterViewModel(model.ReportHandDataFilter, this, true, null);
            // The tournament filter view model is kept once created and only gets a new model. The
            // other two children are replaced on every call, so each call raises PropertyChanged
            // for them.
            if (this.TournamentInfoFilter == null)
            {
                this.TournamentInfoFilter = new TournamentInfoFilterViewModel(model.TournamentInfoFilter, this, true, null);
            }
            else
            {
                this.TournamentInfoFilter.SetModel(model.TournamentInfoFilter);
            }
            // The object initializer sets IsRightInfinityPossible after the constructor has run,
            // still inside the loading window.
            this.RebuysRange = new RangeViewModel(model.RebuysRange, this, null)
            {
                IsRightInfinityPossible = false
            };
            this.isLoadingModel = false;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ReportFilter GetModel(ReportFilter model)
        {
            // Fills and returns the same instance it was given. Calling this before SetModel, or
            // with a null model, throws a NullReferenceException.
            model.ReportHandDataFilter = this.ReportHandDataFilter.GetModel();
            model.TournamentInfoFilter = this.TournamentInfoFilter.GetModel();
            model.RebuysRange = this.RebuysRange.GetModel();
            return model;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnReportHandDataFilterChanged(ReportHandDataFilter filter)
        {
            // All three callbacks follow the same rule: ignore the change while loading, otherwise
            // announce the whole filter.
            if (!this.isLoadingModel)
            {
                this.RaiseReportFilterChanged();
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnTournamentFilterChanged(TournamentInfoFilter filter)
        {
            if (!this.isLoadingModel)
            {
                this.RaiseReportFilterChanged();
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnRangeChanged(Range range)
        {
            if (!this.isLoadingModel)
            {
                this.RaiseReportFilterChanged();
            }
        }
        
        public bool IsTournamentInfoFilterVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.isTournamentInfoFilterVisible;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.isTournamentInfoFilterVisible = value;
            }
        }
        
        public bool IsReportHandDataFilterVisibble
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.isReportHandDataFilterVisible;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.isReportHandDataFilterVisible = value;
                base.RaisePropertyChanged("IsReportHandDataFilterVisibble");
            }
        }
        
        public ReportHandDataFilterViewModel ReportHandDataFilter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.reportHandDataFilter;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.reportHandDataFilter = value;
                base.RaisePropertyChanged("ReportHandDataFilter");
            }
        }
        
        public TournamentInfoFilterViewModel TournamentInfoFilter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.tournamentInfoFilter;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.tournamentInfoFilter = value;
                base.RaisePropertyChanged("TournamentInfoFilter");
            }
        }
        
        public RangeViewModel RebuysRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.rebuysRange;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.rebuysRange = value;
                base.RaisePropertyChanged("RebuysRange");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RaiseReportFilterChanged()
        {
            // Nothing happens if there are no subscribers, because of the null-conditional invoke.
            this.ReportFilterChanged?.Invoke(base.GetModel());
        }
    }
}
