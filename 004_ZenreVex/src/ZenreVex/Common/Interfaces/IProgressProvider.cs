using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// Progress of a long operation (import, range report build...) that a progress view polls
    /// </summary>
    public interface IProgressProvider
    {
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
