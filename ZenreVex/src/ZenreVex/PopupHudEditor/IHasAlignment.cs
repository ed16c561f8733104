using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>A cell content whose text is aligned in its cell.</summary>
    public interface IHasAlignment
    {
        HorizontalAlignment HorizontalAlignment { get; set; }

        VerticalAlignment VerticalAlignment { get; set; }
    }
}
