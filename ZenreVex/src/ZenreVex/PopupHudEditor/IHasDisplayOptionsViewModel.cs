namespace ZenreVex.PopupHudEditor
{
    /// <summary>An editor item (stat page item, stats table cell) with display options: when it shows in the HUD.</summary>
    public interface IHasDisplayOptionsViewModel
    {
        DisplayOptionsViewModel DisplayOptions { get; }
    }
}
