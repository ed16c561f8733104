namespace ZenreVex.Replayer
{
    public partial class ReplayerViewProps
    {
        /// <summary>
        /// A replayer's hand with the default options (the navigation shown, no hand list, no HUD, no autoplay) and an
        /// empty context, as the builder and the replayer read them.
        /// </summary>
        public ReplayerViewProps()
        {
            // Only the navigation is switched on here; the builder's Hand decides whether the hand
            // list shows.
            Options = new ReplayerViewOptions { ShowNavigation = true };
            Context = new ReplayerViewContext();
        }
    }
}
