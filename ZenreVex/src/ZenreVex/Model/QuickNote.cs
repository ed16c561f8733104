/*
 * Plain data holder for a note's text and note-group fields.
 */
namespace ZenreVex.Model
{
    public class QuickNote
    {
        public string Text;
        public string DefaultNoteGroup;
        public int NoteGroupId;
    }
}
