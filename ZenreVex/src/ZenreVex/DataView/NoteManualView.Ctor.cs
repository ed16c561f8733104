using System.Globalization;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class NoteManualView
    {
        /// <summary>
        /// A note on the player, editable in its box (the hero's hands in it drawn as hands), with the date it was
        /// written; no narrower than the first width given, no wider than the second (a smaller second keeps it at
        /// the first).
        /// </summary>
        public NoteManualView(Note note, NicknameRoom player, double minWidth, double maxWidth)
        {
            InitializeComponent();
            Note = note;
            Player = player;
            MinWidth = minWidth;
            // E.g. min 200 and max 100 give MaxWidth 200.
            MaxWidth = maxWidth >= minWidth ? maxWidth : minWidth;
            NoteBox.Heroname = player.Nickname;
            // Without stored data the box keeps its empty document.
            if (note.NoteBoxData != null)
                NoteBox.SetDocument(new NoteDocumentConverter(player.Nickname).Convert(note.NoteBoxData));
            // A default date means not yet written and shows no text. Otherwise it is the short
            // date and time in the user's culture.
            TextBlockDate.Text = note.DateWritten == default ? null : note.DateWritten.ToString("g", CultureInfo.CurrentCulture);
        }
    }
}
