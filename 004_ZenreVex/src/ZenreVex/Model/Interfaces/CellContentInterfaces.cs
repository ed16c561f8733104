using System.Windows;
using ZenreVex.Common;

namespace ZenreVex.Model.Interfaces
{
    /// <summary>A cell content shown in a font of its own.</summary>
    public interface IHasFontOptions
    {
        FontOptions FontOptions { get; set; }
    }

    /// <summary>A cell content whose font is either a template's or its own.</summary>
    public interface IHasTemplatableFontOptions
    {
        Templatable<FontOptions> TemplatableFontOptions { get; set; }
    }

    /// <summary>A cell content aligned within its cell.</summary>
    public interface IAlignable
    {
        HorizontalAlignment HorizontalAlignment { get; set; }

        VerticalAlignment VerticalAlignment { get; set; }
    }

    /// <summary>A cell content that the HUD still shows after the player has folded.</summary>
    public interface IShouldBeShownAfterFold
    {
    }

    /// <summary>A cell content that is shown even where statistics are prohibited (it shows none).</summary>
    public interface IShoudBeShownIfStatisticsProhibited
    {
    }
}
