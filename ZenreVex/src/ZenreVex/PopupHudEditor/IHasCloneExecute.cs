namespace ZenreVex.PopupHudEditor
{
    /// <summary>A cell content whose stat, filter or badge can be cloned from the cell's menu; gives the clone.</summary>
    public interface IHasCloneExecute
    {
        object CloneExecute();
    }
}
