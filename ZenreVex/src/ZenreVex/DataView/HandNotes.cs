/*
 * Pairs a note's text with the integer id of a hand label.
 */
using Newtonsoft.Json;

namespace ZenreVex.DataView
{
    public class HandNotes
    {
        public string NoteText;
        public int HandLabelId;
    }
}
