/*
 * Plain data holder pairing a note group's Guid with its quick notes.
 */
using System;
using System.Collections.Generic;

namespace ZenreVex.Model
{
    public class NoteGroupQuickNotes
    {
        public Guid GroupId;
        public List<QuickNote> QuickNotes;
    }
}
