namespace ZenreVex.Common
{
    public partial class TreeItemObserverProxy
    {
        /// <summary>A proxy that passes each change of the tree on to all the observers given, in their order.</summary>
        public TreeItemObserverProxy(params ITreeObserver[] observers)
        {
            // Called with no observers, params gives an empty array, and each change then reaches
            // no one.
            Observers = observers;
        }
    }
}
