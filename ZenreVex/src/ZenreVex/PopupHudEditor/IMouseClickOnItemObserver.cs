namespace ZenreVex.PopupHudEditor
{
    /// <summary>A dialog's view model told which item of its list was clicked.</summary>
    public interface IMouseClickOnItemObserver
    {
        void OnMouseClickOnItem(object item);
    }
}
