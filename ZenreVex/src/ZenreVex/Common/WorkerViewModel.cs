using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using ZenreVex.Import;

namespace ZenreVex.Common
{
    /// <summary>
    ///     This class displays progress of running worker.
    ///     Target view should contain progress bar and text and
    ///     Start and Stop buttons. Start and Stop buttons
    ///     should be binded to corresponding commands.
    /// </summary>
    public class WorkerViewModel : ObservableObject
    {
        #region Constants

        /// <summary>
        /// Progress refresh interval. The class constructor copies it into updateInterval.
        /// </summary>
        private const int ProgressUpdateInterval = 500;

        #endregion

        #region Private Fields

        private Worker worker;
        private IWorkerProgressProvider progressProvider;
        private DispatcherTimer progressTimer;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets worker.
        /// </summary>
        public Worker Worker
        {
            get => worker;
            set => worker = value;
        }

        /// <summary>
        ///     Gets or sets IWorkerProgressProvider.
        /// </summary>
        public IWorkerProgressProvider IWorkerProgressProvider
        {
            get => progressProvider;
            set => progressProvider = value;
        }

        /// <summary>
        ///     Gets Progressbar state.
        /// </summary>
        private double progressPercents;

        public double ProgressPercents
        {
            get => progressPercents;
            set
            {
                progressPercents = value;
                RaisePropertyChanged("ProgressPercents");
            }
        }

        /// <summary>
        ///     Gets Progress text to display.
        /// </summary>
        private string progressDetails;

        public string ProgressDetails
        {
            get => progressDetails;
            set
            {
                progressDetails = value;
                RaisePropertyChanged("ProgressDetails");
            }
        }

        /// <summary>
        ///     Gets elapsed time text to display.
        /// </summary>
        private string elapsedTimeString;

        public string ElapsedTimeString
        {
            get => elapsedTimeString;
            set
            {
                elapsedTimeString = value;
                RaisePropertyChanged("ElapsedTimeString");
            }
        }

        /// <summary>
        ///     Gets current operation name.
        /// </summary>
        private string currentOperationDescription;

        public string CurrentOperationDescription
        {
            get => currentOperationDescription;
            set
            {
                currentOperationDescription = value;
                RaisePropertyChanged("CurrentOperationDescription");
            }
        }

        /// <summary>
        ///     Gets true if operation has completed.
        /// </summary>
        private bool isCompleted;

        public bool IsCompleted
        {
            get => isCompleted;
            set
            {
                isCompleted = value;
                RaisePropertyChanged("IsCompleted");
            }
        }

        /// <summary>
        ///     Gets true if performing operation without progress info.
        /// </summary>
        private bool isPerformingProgresslessOperation;

        public bool IsPerformingProgresslessOperation
        {
            get => isPerformingProgresslessOperation;
            set
            {
                isPerformingProgresslessOperation = value;
                RaisePropertyChanged("IsPerformingProgresslessOperation");
            }
        }

        /// <summary>
        ///     Gets true if operation is in progress.
        /// </summary>
        private bool isWorking;

        public bool IsWorking
        {
            get => isWorking;
            set
            {
                isWorking = value;
                RaisePropertyChanged("IsWorking");
            }
        }

        /// <summary>
        ///     Gets true if worker stopping is in progress.
        /// </summary>
        private bool isStopping;

        public bool IsStopping
        {
            get => isStopping;
            set
            {
                isStopping = value;
                RaisePropertyChanged("IsStopping");
            }
        }

        #endregion

        #region ICommands

        /// <summary>
        ///     Initializes start and stop commands.
        /// </summary>
        private void InitializeCommands()
        {
            // Start is allowed only while nothing runs. Stop is allowed only while running and not
            // already stopping.
            StartCommand = new RelayCommand(StartExecute, CanStart);
            StopCommand = new RelayCommand(StopExecute, CanStop);
        }

        /// <summary>
        ///     Gets start command.
        /// </summary>
        public ICommand StartCommand
        {
            get => startCommand;
            set => startCommand = value;
        }

        private ICommand startCommand;

        /// <summary>
        ///     Gets stop command.
        /// </summary>
        public ICommand StopCommand
        {
            get => stopCommand;
            set => stopCommand = value;
        }


        private ICommand stopCommand;

        #endregion

        #region Public Methods

        /// <summary>
        ///     Starts worker.
        /// </summary>
        public virtual async void StartExecute()
        {
            await StartAsync();
        }

        /// <summary> 
        /// Starts worker.
        /// </summary>
        public virtual async Task StartAsync()
        {
            // IsWorking is set first, on the calling thread, so CanStart already reports false
            // while the job is starting.
            IsWorking = true;
            // Worker must be set before starting. Start runs on a pool thread, and the awaited
            // task completes when Start returns.
            await Task.Factory.StartNew(Worker.Start);
        }

        /// <summary>
        ///     Stops worker.
        /// </summary>
        public virtual void StopExecute()
        {
            // IsStopping is set before asking the job to stop, so CanStop turns false while the
            // job winds down.
            IsStopping = true;
            Worker.Stop();
        }

        #endregion

        #region Private Implementation

        /// <summary>
        ///     Updates progress.
        /// </summary>
        private void UpdateProgress()
        {
            // IWorkerProgressProvider must be set before the first update.
            ProgressPercents = IWorkerProgressProvider.ProgressPercents;
            CurrentOperationDescription = IWorkerProgressProvider.CurrentOperationDescription;
            IsPerformingProgresslessOperation = IWorkerProgressProvider.PerformingProgresslessOperation;
            ProgressDetails = IWorkerProgressProvider.ProgressDetails;
            var elapsedTime = IWorkerProgressProvider.ElapsedTime;
            // Hours are total, so a run of 26 h 5 min 7 s shows as 26:5:7. Minutes and seconds are
            // not zero-padded.
            ElapsedTimeString = string.Format("{0}:{1}:{2}", (int)elapsedTime.TotalHours,
                elapsedTime.Minutes, elapsedTime.Seconds);
        }

        #endregion

        #region Handle Status

        /// <summary>
        ///     On worker operation started.
        /// </summary>
        private void OnStarted()
        {
            IsWorking = true;
            IsCompleted = false;
            // The timer polls the provider while the job runs. OnStopped and OnCompleted stop it.
            progressTimer.Start();
        }
        /// <summary>
        ///     On worker operation stopping.
        /// </summary>
        private void OnStopping()
        {
            IsStopping = true;
        }
        /// <summary>
        ///     On worker operation stopped.
        /// </summary>
        private void OnStopped()
        {
            // Both end states clear IsWorking and IsStopping, so Start is allowed again.
            IsWorking = false;
            IsStopping = false;
            progressTimer.Stop();
        }
        /// <summary>
        ///     On worker operation completed.
        /// </summary>
        private void OnCompleted()
        {
            IsWorking = false;
            IsStopping = false;
            // Only finishing, not stopping, marks the job completed.
            IsCompleted = true;
            progressTimer.Stop();
        }

        #endregion

        private static int updateInterval;

        #region Static constructor

        /// <summary>
        ///     Class constructor.
        /// </summary>
        static WorkerViewModel()
        {
            updateInterval = ProgressUpdateInterval;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        ///     Worker operation started.
        /// </summary>
        private void Worker_Started()
        {
            // Worker events go through DispatcherHelper, so the bound properties and the
            // DispatcherTimer are touched on the dispatcher rather than on the job's thread.
            DispatcherHelper.Invoke(OnStarted, DispatcherPriority.Normal);
        }

        /// <summary>
        ///     Worker operation stopping.
        /// </summary>
        private void Worker_Stopping()
        {
            DispatcherHelper.Invoke(OnStopping, DispatcherPriority.Normal);
        }

        /// <summary>
        ///     Worker operation stoped.
        /// </summary>
        private void Worker_Stopped()
        {
            DispatcherHelper.Invoke(OnStopped, DispatcherPriority.Normal);
        }

        /// <summary>
        ///     Worker operation completed.
        /// </summary>
        private void Worker_Completed()
        {
            DispatcherHelper.Invoke(OnCompleted, DispatcherPriority.Normal);
        }

        /// <summary>
        ///     Updates progress on timer tick.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void ProgressTimer_Tick(object sender, EventArgs e)
        {
            // Each tick copies the provider's current values into the bound properties.
            UpdateProgress();
        }

        #endregion

        private bool CanStart()
        {
            return !IsWorking;
        }

        private bool CanStop()
        {
            return IsWorking && !IsStopping;
        }
    }
}
