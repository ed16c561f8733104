namespace ZenreVex.PopupHudEditor
{
    /// <summary>An editor view model told when its view is double-clicked.</summary>
    public interface IDoubleClickObserver
    {
        void OnDoubleClick();
    }
}
