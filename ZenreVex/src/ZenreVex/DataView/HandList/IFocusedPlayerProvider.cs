using ZenreVex.Poker;

namespace ZenreVex.DataView.HandList
{
    /// <summary>Which player of a hand a hand list or the replayer looks at (its hero).</summary>
    public interface IFocusedPlayerProvider
    {
        /// <summary>
        /// Returns the nickname and room to focus on in this hand.
        /// </summary>
        NicknameRoom GetFocusedPlayer(ParseAndProcess.Hand hand);
    }
}
