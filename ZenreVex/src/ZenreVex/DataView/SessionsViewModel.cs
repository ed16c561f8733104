/*
 * Loads a list of session view models from the player statistics data on a background task, then
 * publishes them along with a collection view, a first selection and a summary. Load sets IsEmpty,
 * IsLoading and IsLoaded around a call to the subclass's GetSessions. A manual-reset event is
 * reset before that work and set after it, under a lock shared with WaitWhileLoading and Dispose.
 * Callers block on the event in WaitWhileLoading until the current load ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public abstract class SessionsViewModel<TViewModel, TSummary> : ObservableObject, ISessionsViewModel, IDisposable
        where TViewModel : ISessionViewModel, IDisposable
    {
        protected object LockObject = new();
        private readonly object locker = new object();
        private bool disposed;
        /// <summary>
        /// Starts signaled, so WaitWhileLoading returns at once before any load has run.
        /// </summary>
        private ManualResetEvent Loaded = new ManualResetEvent(true);

        /// <summary>
        /// Called from a background task in Load; the summary it writes is copied to Summary only
        /// after the returned sessions are published.
        /// </summary>
        protected abstract IEnumerable<TViewModel> GetSessions(PlayerStatisticsData psd, out TSummary summary);

        private ObservableCollection<TViewModel> sessions;
        public ObservableCollection<TViewModel> Sessions
        {
            get => sessions;
            set
            {
                sessions = value;
                RaisePropertyChanged(nameof(Sessions));
            }
        }

        private ListCollectionView sessionsView;
        public ListCollectionView SessionsView
        {
            get => sessionsView;
            set
            {
                sessionsView = value;
                RaisePropertyChanged(nameof(SessionsView));
            }
        }

        private TViewModel selectedSession;
        public TViewModel SelectedSession
        {
            get => selectedSession;
            set
            {
                // The change is tested before assigning, so the handler runs only for a different
                // value, while PropertyChanged is raised even when the same value is set again.
                var changed = !Equals(selectedSession, value);
                selectedSession = value;
                RaisePropertyChanged(nameof(SelectedSession));
                if (changed)
                    SelectedSessionChangedHandler(value);
            }
        }

        private bool isEmpty;
        public bool IsEmpty
        {
            get => isEmpty;
            set
            {
                isEmpty = value;
                RaisePropertyChanged(nameof(IsEmpty));
            }
        }

        private bool isLoading;
        public bool IsLoading
        {
            get => isLoading;
            set
            {
                isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        private bool isLoaded;
        public bool IsLoaded
        {
            get => isLoaded;
            set
            {
                isLoaded = value;
                RaisePropertyChanged(nameof(IsLoaded));
            }
        }

        private TSummary summary;
        public TSummary Summary
        {
            get => summary;
            set
            {
                summary = value;
                RaisePropertyChanged(nameof(Summary));
            }
        }

        private PlayerStatisticsData psd;
        public PlayerStatisticsData Psd
        {
            get => psd;
            set => psd = value;
        }

        private ReportDateRange dateRange;
        public ReportDateRange ReportDateRange
        {
            get => dateRange;
            set => dateRange = value;
        }

        /// <summary>
        /// Returns at once after Dispose, or when no load is running because the event is then
        /// signaled; otherwise blocks until Load's finally block sets it.
        /// </summary>
        public void WaitWhileLoading()
        {
            lock (locker)
            {
                if (disposed) return;
            }

            Loaded?.WaitOne();
        }
        
        public async Task Load()
        {
            LogSessions.Main.EnterMethod("LoadSessions");
            // A null Psd marks the view empty and returns before the event or loading flags are
            // touched, so earlier Sessions, SessionsView and Summary are left as they were.
            IsEmpty = Psd == null;
            if (IsEmpty)
            {
                LogSessions.Main.LeaveMethod("LoadSessions");
                return;
            }

            IsLoading = true;

            lock (locker)
            {
                if (!disposed)
                    Loaded?.Reset();
            }

            IsLoaded = false;
            // Captured by the lambda as the out target, written on the background thread and read
            // after the await.
            var summary = default(TSummary);
            try
            {
                var tmpSessions = await Task.Factory.StartNew(() =>
                {
                    // Psd is read again inside the task; if it was cleared meanwhile, the task
                    // yields null and the existing sessions and summary are kept.
                    if (Psd == null) return null;
                    return GetSessions(Psd, out summary).ToObservableCollection();
                });

                if (tmpSessions != null)
                {
                    // An empty result still replaces Sessions, so the view shows an empty list and
                    // SelectedSession becomes the default value.
                    if (tmpSessions.Count == 0)
                        IsEmpty = true;
                    Sessions = tmpSessions;
                    SessionsView = new ListCollectionView(Sessions);
                    SelectedSession = Sessions.FirstOrDefault();
                    Summary = summary;
                }
            }
            finally
            {
                // Runs even when GetSessions throws, so waiters are released; in that case
                // IsLoaded stays false because the line after the finally block is skipped.
                lock (locker)
                {
                    if (!disposed)
                        Loaded?.Set();
                }

                IsLoading = false;
            }
            IsLoaded = true;
            LogSessions.Main.LeaveMethod("LoadSessions");
        }

        protected virtual void SelectedSessionChangedHandler(TViewModel value) { }

        
        #region IDisposable
        /// <summary>
        /// The event is set before it is disposed so threads blocked in WaitWhileLoading wake; the
        /// disposed flag stops later calls from resetting or waiting on it.
        /// </summary>
        public void Dispose()
        {
            lock (locker)
            {
                disposed = true;
                Loaded?.Set();
                Loaded?.Dispose();
            }
        }
        #endregion
    }
}
