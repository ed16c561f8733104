using System;

namespace ZenreVex.Common
{
    /// <summary>
    /// A long work (an import, a statistics build, a range report) as a progress bar shows it: what it does now,
    /// how far it is, how long it has run; the events tell when it starts, changes and completes.
    /// </summary>
    public interface IProgressProvider
    {
        string ProgressDetails { get; }

        string CurrentOperationDescription { get; }

        /// <summary>
        /// The share of the work already done, as a percentage.
        /// </summary>
        double ProgressPercents { get; }

        /// <summary>The work does something whose progress it cannot tell.</summary>
        bool PerformingProgresslessOperation { get; }

        TimeSpan ElapsedTime { get; }

        event Action Started;

        event Action Changed;

        /// <summary>
        /// Raised when CurrentOperationDescription changes, which is separate from the Changed
        /// event.
        /// </summary>
        event Action CurrentOperationChanged;

        event Action Completed;
    }
}
