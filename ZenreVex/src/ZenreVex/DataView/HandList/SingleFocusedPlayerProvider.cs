/*
 * Focused player provider that returns the same stored NicknameRoom for any hand, ignoring the
 * hand passed in.
 */
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView.HandList
{
    public partial class SingleFocusedPlayerProvider : IFocusedPlayerProvider
    {
        private readonly NicknameRoom _nickname;

        public NicknameRoom GetFocusedPlayer(ParseAndProcess.Hand hand)
        {
            return _nickname;
        }
    }
}
