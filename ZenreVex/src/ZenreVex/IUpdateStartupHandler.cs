namespace ZenreVex
{
    /// <summary>Work to do once, on the first start after the update to a version.</summary>
    public interface IUpdateStartupHandler
    {
        /// <summary>
        /// The version whose first start triggers OnUpdatedFirstRun.
        /// </summary>
        string Version { get; }

        void OnUpdatedFirstRun();
    }
}
