namespace ZenreVex.Common
{
    /// <summary>An item of a list whose name the user edits in place.</summary>
    public interface IHasEditableMode
    {
        /// <summary>
        /// True while the name is being edited in place.
        /// </summary>
        bool IsInEditMode { get; set; }
    }
}
