namespace ZenreVex.DataView
{
    public partial class QuickNoteMenu
    {
        /// <summary>
        /// The quick notes menu as XAML makes it (its note groups, player and hand set through its properties); it
        /// builds its items once it is initialized.
        /// </summary>
        public QuickNoteMenu()
        {
        }
    }
}
