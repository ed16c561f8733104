namespace ZenreVex.DataView
{
    using global::Common;

    public partial class ConfigNotes : IHasDefault<ConfigNotes>
    {
        /// <summary>
        /// Nothing saved yet: light notes with greyer dates on a dark ground, a faint separator and an amber marker on the
        /// stats with notes. The colours and sizes are assumed; the notes' fonts need sizes above zero.
        /// </summary>
        public ConfigNotes Default()
        {
            // Every field is set, so readers of ConfigNotes.I get no null brush string before
            // anything is saved.
            return new ConfigNotes
            {
                NotesFontSize = 12,
                NotesForeground = "#FFE0E0E0",
                DateFontSize = 10,
                DateForeground = "#FFB0B0B0",
                Background = "#FF303030",
                SeparatorBrush = "#26FFFFFF",
                StatNoteMarkerBrush = "#FFFFC107"
            };
        }
    }
}
