namespace ZenreVex.DataView
{
    /// <summary>
    /// Where the hand plot window takes the notes of its hands from (HandNotes: a note's text and label). The window
    /// keeps it for its hands; HandPlotService opens the window without one.
    /// </summary>
    public interface IHandNotesProvider
    {
    }
}
