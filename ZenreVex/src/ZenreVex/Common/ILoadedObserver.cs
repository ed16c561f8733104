namespace ZenreVex.Common
{
    /// <summary>
    /// Is told when its view is loaded
    /// </summary>
    public interface ILoadedObserver
    {
        /// <summary>
        /// Called once the view is loaded, so work that needs the view belongs here.
        /// </summary>
        void OnLoaded();
    }
}
