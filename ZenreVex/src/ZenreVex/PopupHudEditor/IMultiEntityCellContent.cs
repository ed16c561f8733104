namespace ZenreVex.PopupHudEditor
{
    /// <summary>Marks the view models of cell contents that show a saved multi-entity (a filter's stat, a badge, a hands counter).</summary>
    public interface IMultiEntityCellContent
    {
    }
}
