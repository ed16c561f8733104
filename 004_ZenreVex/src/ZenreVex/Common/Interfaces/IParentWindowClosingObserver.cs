namespace ZenreVex.Common
{
    /// <summary>
    /// Is told when the window that holds its view is closing
    /// </summary>
    public interface IParentWindowClosingObserver
    {
        void OnParentWindowClosing();
    }
}
