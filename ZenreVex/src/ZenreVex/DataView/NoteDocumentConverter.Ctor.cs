namespace ZenreVex.DataView
{
    public partial class NoteDocumentConverter
    {
        /// <summary>Converts a note between its stored data and its document, showing its hands as seen by <paramref name="heroName"/>.</summary>
        public NoteDocumentConverter(string heroName)
        {
            // Given to every HandView the converter builds when it reads a note.
            this.heroName = heroName;
        }
    }
}
