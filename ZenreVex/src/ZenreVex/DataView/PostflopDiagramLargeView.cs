using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView;

/// <summary>
/// Contains the presenter and view for the diagram view.
/// </summary>
public partial class PostflopDiagramLargeView : Grid
{
    /// <summary>
    /// Font options for texts on the diagram cell views.
    /// </summary>
    private static FontOptions CellDataFontOptions;

    /// <summary>
    /// Background for all cells.
    /// </summary>
    private static Brush BackgroundCellBrush;

    /// <summary>
    /// The width.
    /// </summary>
    private static double WidthConst;

    /// <summary>
    /// The height.
    /// </summary>
    private static double HeightConst;

    /// <summary>
    /// Initializes static members of the <see cref="PostflopDiagramLargeView"/> class.
    /// </summary>
    static PostflopDiagramLargeView()
    {
        // Set once for all instances. A bar 300 wide stands for 100% of the hands, and 15 is its
        // height.
        PostflopDiagramLargeView.CellDataFontOptions = new FontOptions() { Foreground = "White", FontSize = 12d };
        BackgroundCellBrush = BrushCache.Default.GetBrush("#262626");
        WidthConst = 300d;
        HeightConst = 15d;
    }
}
