/*
 * Copies the state of an IProgressProvider into bindable properties by polling it on a
 * DispatcherTimer. Subscribe must run before Start or Stop, since it creates the timer they use.
 * Each tick queues OnProgressTimer on the dispatcher captured by Subscribe, and that method copies
 * the details, description, percentage and progressless flag and formats the elapsed time. Start
 * and Stop switch IsWorking together with the timer.
 */
using System;
using System.Windows.Threading;
using Common;

namespace ZenreVex.Common
{
    public partial class ProgressViewModel : ObservableObject
    {
        private IProgressProvider iProgressProvider;

        private DispatcherTimer progressTimer;
        /// <summary>
        /// Tick period in milliseconds, static so it is shared by every instance.
        /// </summary>
        private static int progressUpdateInterval = 500;

        public IProgressProvider IProgressProvider
        {
            get { return iProgressProvider; }
            // Unlike the other properties, this setter raises no change notification.
            set
            {
                iProgressProvider = value;
            }
        }

        private string progressDetails;
        public string ProgressDetails
        {
            get { return progressDetails; }
            set
            {
                progressDetails = value;
                RaisePropertyChanged(nameof(ProgressDetails));
            }
        }

        private string currentStatus;
        public string CurrentOperationDesctription
        {
            get { return currentStatus; }
            set
            {
                currentStatus = value;
                RaisePropertyChanged(nameof(CurrentOperationDesctription));
            }
        }

        private string elapsedTime;
        public string ElapsedTimeString
        {
            get { return elapsedTime; }
            set
            {
                elapsedTime = value;
                RaisePropertyChanged(nameof(ElapsedTimeString));
            }
        }

        private double progressPercents;
        public double ProgressPercents
        {
            get { return progressPercents; }
            set
            {
                progressPercents = value;
                RaisePropertyChanged(nameof(ProgressPercents));
            }
        }

        private bool performingProgresslessOperation;
        public bool PerformingProgresslessOperation
        {
            get { return performingProgresslessOperation; }
            set
            {
                performingProgresslessOperation = value;
                RaisePropertyChanged(nameof(PerformingProgresslessOperation));
            }
        }

        private bool isWorking;
        public bool IsWorking
        {
            get { return isWorking; }
            set
            {
                isWorking = value;
                RaisePropertyChanged(nameof(IsWorking));
            }
        }

        /// <summary>
        /// IProgressProvider must be set before the first tick, or reading its members throws
        /// NullReferenceException.
        /// </summary>
        private void OnProgressTimer()
        {
            ProgressDetails = IProgressProvider.ProgressDetails;

            CurrentOperationDesctription = IProgressProvider.CurrentOperationDescription;

            ProgressPercents = IProgressProvider.ProgressPercents;

            PerformingProgresslessOperation = IProgressProvider.PerformingProgresslessOperation;

            var elapsedTimeNow = IProgressProvider.ElapsedTime;

            // The hh specifier gives only the hours component, so days drop out: 1 h 5 min 9 s
            // shows as 01:05:09, and 1 day 2 h shows as 02:00:00.
            ElapsedTimeString = elapsedTimeNow.ToString(@"hh\:mm\:ss");
        }

        private void Subscribe()
        {
            // Captures the calling thread's dispatcher; the timer created next also belongs to
            // that thread.
            var dispatcher = Dispatcher.CurrentDispatcher;

            progressTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(progressUpdateInterval)
            };

            progressTimer.Tick += (s, e) =>
            {
                dispatcher.BeginInvoke(new Action(OnProgressTimer));
            };
        }

        /// <summary>
        /// Throws NullReferenceException if Subscribe has not created the timer yet.
        /// </summary>
        private void Start()
        {
            IsWorking = true;

            progressTimer.Start();
        }

        private void Stop()
        {
            IsWorking = false;

            progressTimer.Stop();
        }
    }
}
