namespace ZenreVex.PopupHudEditor
{
    /// <summary>A cell content whose entity can be opened in its editor from the cell's menu.</summary>
    public interface IHasEditExecute
    {
        void EditExecute();
    }
}
