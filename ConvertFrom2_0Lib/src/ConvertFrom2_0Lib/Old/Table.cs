namespace ConvertFrom2_0Lib.Old;

using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// A table of stats of version 2.0.
/// </summary>
[ProtoContract]
public class Table
{
    [ProtoMember(1)]
    public int RowCount;

    [ProtoMember(2)]
    public int ColumnCount;

    /// <summary>
    /// The list starts out empty, so a table with no cells in its file gets an empty list rather
    /// than null.
    /// </summary>
    [ProtoMember(3)]
    public List<TableCell> Cells = new List<TableCell>();

    [ProtoMember(4)]
    public bool DisplayAsTableInHud;
}

/// <summary>
/// A cell of a table of version 2.0. Its background, border and font are its own or, when the theme's id is not 0,
/// the color or font template of that id (Config\Colors\*.color, Config\Fonts\*.font).
/// </summary>
[ProtoContract]
public class TableCell
{
    [ProtoMember(1)]
    public int Row;

    [ProtoMember(2)]
    public int Column;

    [ProtoMember(3)]
    public int RowSpan;

    [ProtoMember(4)]
    public int ColumnSpan;

    /// <summary>
    /// The name stands as 2.0 spelled it. This color is used only when ThemeBackgroundId is 0.
    /// </summary>
    [ProtoMember(5)]
    public string Backrgound;

    /// <summary>
    /// 0 means the cell's own background. Any other value is the Id of a ThemeColor.
    /// </summary>
    [ProtoMember(6)]
    public int ThemeBackgroundId;

    [ProtoMember(7)]
    public string BorderBrush;

    /// <summary>
    /// 0 means the cell's own BorderBrush. Any other value is the Id of a ThemeColor.
    /// </summary>
    [ProtoMember(8)]
    public int ThemeBorderBrushId;

    /// <summary>Left, top, right, bottom.</summary>
    [ProtoMember(9, OverwriteList = true)]
    public double[] BorderThickness = new double[4];

    /// <summary>
    /// 0 means the content's own FontOptions. Any other value is the Id of a ThemeFont.
    /// </summary>
    [ProtoMember(10)]
    public int ThemeFontId;

    /// <summary>The id of the popup shown when the mouse is over the cell; 0: none.</summary>
    [ProtoMember(11)]
    public int OnHoverContentId;

    /// <summary>
    /// The converter stores null in place of the options that show everywhere.
    /// </summary>
    [ProtoMember(12)]
    public DisplayOptions DisplayOptions = new DisplayOptions();

    /// <summary>A <see cref="FilterCell"/>, <see cref="TextCellContent"/>, <see cref="PostflopDiagramCell"/> or
    /// <see cref="NotesIcon"/> (declared in <see cref="ProtobufOldModel"/>).</summary>
    [ProtoMember(13)]
    public CellContent Content;
}

/// <summary>
/// What a table cell shows.
/// </summary>
[ProtoContract]
public class CellContent
{
}

/// <summary>
/// A cell that shows the statistic of a filter, colored by its ranges.
/// </summary>
[ProtoContract]
public class FilterCell : CellContent
{
    /// <summary>
    /// This is the Id of the Filter whose statistic the cell shows.
    /// </summary>
    [ProtoMember(1)]
    public int FilterId;

    [ProtoMember(2)]
    public List<ColorRange> ColorRanges = new List<ColorRange>();

    /// <summary>The filter whose statistic picks the color; 0: this cell's.</summary>
    [ProtoMember(3)]
    public int ColorRangesDependancyId;

    [ProtoMember(4)]
    public bool DoNotShowVsHeroStatInScopes;

    [ProtoMember(5)]
    public bool DoNotSubstituteByVsHeroStat;

    [ProtoMember(6)]
    public FontOptions FontOptions = new FontOptions();
}

/// <summary>
/// A cell that shows a text.
/// </summary>
[ProtoContract]
public class TextCellContent : CellContent
{
    [ProtoMember(1)]
    public string Text;

    [ProtoMember(2)]
    public FontOptions FontOptions = new FontOptions();
}

/// <summary>
/// A cell that shows the postflop diagram of a filter.
/// </summary>
[ProtoContract]
public class PostflopDiagramCell : CellContent
{
    [ProtoMember(1)]
    public int FilterId;
}

/// <summary>
/// A cell that shows the icon of the player's notes.
/// </summary>
[ProtoContract]
public class NotesIcon : CellContent
{
}

/// <summary>
/// The color of a statistic whose value is in the range.
/// </summary>
[ProtoContract]
public class ColorRange
{
    /// <summary>
    /// The range follows the same bounds rule as the ranges elsewhere: a right bound of -1 means no
    /// upper bound.
    /// </summary>
    [ProtoMember(1)]
    public Range Range;

    [ProtoMember(2)]
    public string Color;
}

/// <summary>
/// The font of a cell of version 2.0.
/// </summary>
[ProtoContract]
public class FontOptions
{
    /// <summary>
    /// The converter copies this value unchanged.
    /// </summary>
    [ProtoMember(1)]
    public double FontSize;

    /// <summary>The color, as WPF writes it ("#FFFFFFFF", "White").</summary>
    [ProtoMember(2)]
    public string ForegroundStr;

    [ProtoMember(3)]
    public bool IsBold;

    [ProtoMember(4)]
    public bool IsUnderlined;
}
