/*
 * Decides whether a replayer hand passes up to three independent filters: table, player VPIP and
 * player showdown. Every enabled filter must pass, and with none enabled every hand passes.
 */
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    public class ReplayerHandListFilter
	{
        public bool FilterByTable;
        public Hand TableFilterHand;
        public bool FilterByPlayerVpip;
        public bool FIlterByPlayerShowdowns;
        public NicknameRoom Player;

        /// <summary>
        /// Player or TableFilterHand must be set whenever its flag is on, because it is
        /// dereferenced without a check. A nickname match also requires the hand to be from the
        /// same room as Player.
        /// </summary>
        public bool Hits(Hand hand)
        {
            if(FilterByTable)
            {
                if (hand.TableName != TableFilterHand.TableName)
                    return false;
            }

            if( FilterByPlayerVpip)
            {
                if (hand.Room != Player.Room || !hand.Players.Any(x => x.Nickname == Player.Nickname && x.DidVpip))
                    return false;
            }

            if( FIlterByPlayerShowdowns )
            {
                if (hand.Room != Player.Room)
                    return false;

                if (!hand.Players.Any(x => x.Nickname == Player.Nickname && x.IsCardsKnown))
                    return false;
            }

            return true;
        }
    }
}
