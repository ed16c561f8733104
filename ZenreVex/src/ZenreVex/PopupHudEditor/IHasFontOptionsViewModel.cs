namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// A cell content view model whose text has font options that the editor's font dialog edits and that
    /// "copy style" takes along.
    /// </summary>
    public interface IHasFontOptionsViewModel
    {
    }
}
