namespace ZenreVex.DataView
{
    /// <summary>Told when the user picks a player in the hand plot (the plot highlights the player's actions).</summary>
    public interface IHandPlotViewStateObserver
    {
        /// <summary>
        /// The nickname as the plot shows it; the plot highlights that player's actions.
        /// </summary>
        void OnPlayerHighlighted(string nickname);
    }
}
