using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;

namespace ZenreVex.DataView;

public partial class PostflopDiagramLargeView
{
    /// <summary>
    /// The postflop diagram at full size: a line per group that has hands (its abbreviation, a bar as long as its
    /// share of the diagram's hands in the group's colour, its hands and percent), then the list of the hands given,
    /// or, when none are given, of all the diagram's hands by group.
    /// </summary>
    public PostflopDiagramLargeView(PostflopDiagramDataProxy data, IFocusedPlayerProvider focusedPlayerProvider,
        List<NoteGroup> noteGroups, StatisticsViewContext context, int filterId, IEnumerable<HandViewProps> hands)
    {
        // Three columns: abbreviation, bar, and hands with percent.
        this.AddColumn(GridUnitType.Auto);
        this.AddColumn(GridUnitType.Auto);
        this.AddColumn(GridUnitType.Auto);

        // Groups without hands get no row.
        var cells = data.ListCellDataProxies.Where(x => x.HitedHandsCount > 0).ToList();
        foreach (var cell in cells)
        {
            this.AddRowAutoHeight();
            var row = RowDefinitions.Count - 1;
            // Share of all the diagram's hands, 0 when it has none, which leaves the bar empty.
            var share = data.TotalHands == 0 ? 0 : (double)cell.HitedHandsCount / data.TotalHands;

            this.AddChild(new TextBlock { Text = cell.FilterGroup?.Abbreviation }.WithFontOptions(CellDataFontOptions), 0, row)
                .WithMargin(0, 2, 8, 2);

            // The full-width grey grid is the track, and the coloured rectangle over it is the
            // share. For example, 0.25 of the 300 width gives 75.
            var bar = new Grid { Width = WidthConst, Height = HeightConst, Background = BackgroundCellBrush };
            bar.Children.Add(new Rectangle
            {
                Width = WidthConst * share,
                HorizontalAlignment = HorizontalAlignment.Left,
                Fill = BrushCache.Default.GetBrush(cell.FilterGroup?.Color ?? "Gray")
            });
            this.AddChild(bar, 1, row).WithMargin(0, 2, 8, 2);

            // Invariant culture keeps the number independent of the user's locale.
            var percents = ((int)System.Math.Round(share * 100)).ToString(CultureInfo.InvariantCulture);
            this.AddChild(new TextBlock { Text = $"{cell.HitedHandsCount} ({percents}%)" }.WithFontOptions(CellDataFontOptions), 2, row)
                .WithMargin(0, 2, 0, 2);
        }

        // Hands that are given are listed as given. Null lists all the diagram's hands by group.
        var handList = hands != null
            ? HandListView.Create(hands.ToList())
            : HandListView.Create(data.GetAllHandsIdsGrouped()
                .Select(x => HandIdViewProps.Create(x.HandId).Player(focusedPlayerProvider).Group(x.Group).NoteGroups(noteGroups).Filter(filterId).Build())
                .ToList());
        this.AddRowAutoHeight();
        // The list takes a row of its own below all the group lines.
        this.AddChild(handList.RestrictHeight(), 0, RowDefinitions.Count - 1, 3, 1, 0);
    }
}
