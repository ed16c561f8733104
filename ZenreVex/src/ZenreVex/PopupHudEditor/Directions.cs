namespace ZenreVex.PopupHudEditor
{
    /// <summary>The side of a table dragged to resize it.</summary>
    public enum Directions
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
