using System.Linq;
using Common;
using ZenreVex.Database;

namespace ZenreVex.DataView;

public partial class StatNotesListView
{
    /// <summary>
    /// The player's notes on a stat (its filter's), newest first, put in once the list is loaded; they are saved when
    /// its window closes if they changed. Each note is at least width wide, at most height (a smaller height keeps it
    /// at width).
    /// </summary>
    public StatNotesListView(StatisticsViewData data, StatisticsViewContext context, int filterId, double width, double height)
    {
        InitializeComponent();
        this.data = data;
        this.context = context;
        this.filterId = filterId;
        this.width = width;
        this.height = height;
        nickname = data.Player;
        // The notes are a snapshot taken at construction: only this filter's notes, newest first.
        // Later changes elsewhere do not refresh it.
        playerNotes = Workflow.Get<PlayerNotesProvider>().GetNotes(nickname).Notes
            .Where(x => x.FilterId == filterId)
            .OrderByDescending(x => x.DateWritten)
            .ToList();
        // The notes are put into the list only once the view is loaded.
        Loaded += StatNotesListView_Loaded;
    }
}
