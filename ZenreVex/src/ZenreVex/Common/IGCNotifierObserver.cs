namespace ZenreVex.Common
{
    /// <summary>
    /// Is told when a full garbage collection approaches and when it is done
    /// </summary>
    public interface IGCNotifierObserver
    {
        /// <summary>
        /// Both calls come on GCNotifier's background thread, not on the UI thread.
        /// </summary>
        void OnFullGCApproach();

        void OnFullGCCompleted();
    }
}
