namespace ZenreVex.PopupHudEditor
{
    /// <summary>An editor item whose display options are locked: the editor shows "Locked" instead of them.</summary>
    public interface IHasIsDisplayOptionsHidden
    {
        bool IsDisplayOptionsHidden { get; }
    }
}
