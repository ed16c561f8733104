/*
 * Builds the focused player for a hand from the first player nickname that _iPlayersProvider
 * gives, paired with the hand's room.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.DataView.HandList
{
    public partial class FirstHitePlayerProvider : IFocusedPlayerProvider
    {
        private readonly IPlayersProvider _iPlayersProvider;

        public NicknameRoom GetFocusedPlayer(ParseAndProcess.Hand hand)
        {
            var nickname = _iPlayersProvider.GetFirstPlayerNickname(hand);
            // Without a nickname, default(NicknameRoom) is returned rather than an object holding
            // a null nickname.
            if (nickname == null)
                return default(NicknameRoom);

            var nrHero = new NicknameRoom();
            nrHero.Nickname = nickname;
            nrHero.Room = hand.Room;

            return nrHero;
        }
    }
}
