using Common;

namespace ZenreVex.DataView
{
    public partial class QuickNoteMenu
    {
        /// <summary>
        /// The quick notes menu as XAML makes it (its note groups, player and hand set through its properties); it
        /// builds its items once it is initialized, and again when the quick notes of its groups are saved.
        /// </summary>
        public QuickNoteMenu()
        {
            // Rebuilds the items whenever QuickNotesChanged is published, as the settings view
            // model's Save does.
            Workflow.EventAggregator.GetEvent<QuickNotesChanged>().Subscribe(OnQuickNotesChanged);
        }
    }
}
