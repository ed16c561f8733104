namespace ZenreVex.Common
{
    /// <summary>A long job (the auto import) that WorkerViewModel starts on a task and stops: the job overrides
    /// Start and Stop and calls them here.</summary>
    public abstract class Worker
    {
        /// <summary>A stop has been asked for and the job has not yet stopped.</summary>
        public bool IsStopping { get; protected set; }

        public virtual void Start()
        {
            // Clears a stop requested during an earlier run, so a restarted job is not seen as
            // stopping.
            IsStopping = false;
        }

        public virtual void Stop()
        {
            IsStopping = true;
        }
    }
}
