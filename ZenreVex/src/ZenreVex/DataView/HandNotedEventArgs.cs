/*
 * Holds a tag Guid, a note group id and the note text together.
 */
using System;

namespace ZenreVex.DataView
{
    public class HandNotedEventArgs
    {
        public Guid TagGuid;
        public int NoteGroupId;
        public string NoteText;
    }
}
