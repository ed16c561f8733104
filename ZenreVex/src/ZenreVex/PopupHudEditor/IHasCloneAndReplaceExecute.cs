namespace ZenreVex.PopupHudEditor
{
    /// <summary>A cell content whose entity can be cloned and replaced by its clone in the cell; gives the clone.</summary>
    public interface IHasCloneAndReplaceExecute
    {
        object CloneAndReplaceExecute();
    }
}
