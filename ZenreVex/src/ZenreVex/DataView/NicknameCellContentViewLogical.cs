using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Model;

namespace ZenreVex.DataView;

/// <summary>
/// Nickname cell content.
/// </summary>
public partial class NicknameCellContentViewLogical : TextBlockLogical
{
    /// <summary>
    /// The is observed value.
    /// </summary>
    private readonly NicknameCellContent nicknameCellContent;

    /// <summary>
    /// The data.
    /// </summary>
    private readonly StatisticsViewData data;

    /// <summary>
    /// The ui context.
    /// </summary>
    private readonly StatisticsViewContext context;

    /// <summary>
    /// The get root view.
    /// </summary>
    /// <returns>
    /// The <see cref="FrameworkElement"/>.
    /// </returns>
    public override FrameworkElement GetRootView()
    {
        // The base builds the TextBlock. Its line height is then pinned to the font size.
        var v = base.GetRootView().Cast<TextBlock>();
        // With BlockLineHeight every line takes exactly LineHeight, whatever the glyphs' own
        // extent. E.g. font size 12 gives 12 per line, so rows of names line up evenly.
        v.LineHeight = v.FontSize;
        v.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
        // RootView is set before returning, so this object holds the same view it hands out.
        RootView = v;
        ManualTreeHelper.SetLogicalView(v, this);
        return v;
    }

    /// <summary>
    /// The to string.
    /// </summary>
    /// <returns>
    /// The <see cref="string"/>.
    /// </returns>
    public override string ToString()
    {
        // The shown text, already cut to MaxLength.
        return this.Text;
    }
}
