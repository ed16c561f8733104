using System.Collections.Generic;
using System.Windows;

namespace ZenreVex.DataView
{
    public partial class SaveNotesInWindowHelper
    {
        /// <summary>Collects the notes containers shown in the window and saves their changed notes when it closes.</summary>
        public SaveNotesInWindowHelper(Window wnd)
        {
            Wnd = wnd;
            notesContainers = new List<NotesContainerManualView>();
            // Only containers added to notesContainers before the window closes are saved on
            // Closing.
            wnd.Closing += OnClosing;
        }
    }
}
