/*
 * Holds a Note and its player for an editable note box, and writes the box's edited document back
 * into that Note when asked.
 */
using System;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Interaction logic for NoteManualView.xaml
    /// </summary>
    public partial class NoteManualView
    {
        public static BrushCache NotesBrushCache = new BrushCache();

        public Note Note { get; set; }
        public NicknameRoom Player { get; set; }

        public bool ShowSeparator
        {
            set => Separator.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        public Note GetNote()
        {
            // Changes and returns the same Note instance; DateWritten is stamped only while it
            // still holds default(DateTime), so a date already set is kept.
            Note.NoteBoxData = new NoteDocumentConverter(Player.Nickname).Convert(NoteBox.Document);
            if (Note.DateWritten == default)
                Note.DateWritten = DateTime.Now;
            return Note;
        }     
    }
}
