/*
 * Key-value repository of quick notes whose keys are taken from GroupId.
 */
using System;
using Common;

namespace ZenreVex.Model
{
    public class QuickNotesRepository : KeyValueRepository<Guid, NoteGroupQuickNotes>
    {
        public QuickNotesRepository()
        {
            ToStringConverter = x => x.ToString();
            KeyConverter = x => x.GroupId;
        }
    }
}
