namespace ZenreVex.Import
{
    /// <summary>
    /// A long work (auto import, ...) started and stopped by the user; its steps look at StopRequested
    /// and end early once the stop is asked for.
    /// </summary>
    public abstract class Worker
    {
        /// <summary>True from the stop until the next start.</summary>
        public bool StopRequested { get; private set; }

        /// <summary>True while the worker is stopping.</summary>
        public bool IsStopping { get; protected set; }

        public virtual void Start()
        {
            // Start clears only StopRequested; IsStopping is left for a subclass to clear.
            StopRequested = false;
        }

        public virtual void Stop()
        {
            // Both flags are set together, so a step sees the stop whichever flag it reads.
            IsStopping = true;
            StopRequested = true;
        }
    }
}
