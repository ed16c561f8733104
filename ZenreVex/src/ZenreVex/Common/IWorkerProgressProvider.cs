using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// Progress of a worker (import) that WorkerViewModel polls
    /// </summary>
    public interface IWorkerProgressProvider
    {
        /// <summary>
        /// There are no events, so WorkerViewModel has to read these values repeatedly.
        /// </summary>
        double ProgressPercents { get; }

        string CurrentOperationDescription { get; }

        /// <summary>
        /// The operation cannot tell its progress now (the view shows an endless progress bar)
        /// </summary>
        bool PerformingProgresslessOperation { get; }

        string ProgressDetails { get; }

        TimeSpan ElapsedTime { get; }
    }
}
