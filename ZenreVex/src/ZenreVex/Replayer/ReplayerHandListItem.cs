/*
 * Summarizes one hand for the replayer list: the hand, its final pot and showdown flag, and, for a
 * focused player, whether they voluntarily put money in and what they won. Fromhand builds the
 * item, picking the focused player by name or falling back to the configured hero.
 */
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Replayer
{
    public class ReplayerHandListItem
    {
        private Hand _hand;
        private PlayerInHand _focusedPlayer;
        private bool _hasShowdown;
        private bool _heroDidVpip;
        private double _finalPot;
        private double _amountWon;


        public Hand Hand
        {
            get { return _hand; }
            set { _hand = value; }
        }

        public PlayerInHand FocusedPlayer
        {
            get { return _focusedPlayer; }
            set { _focusedPlayer = value; }
        }

        public bool HasShowdown
        {
            get { return _hasShowdown; }
            set { _hasShowdown = value; }
        }

        public bool HeroDidVpip
        {
            get { return _heroDidVpip; }
            set { _heroDidVpip = value; }
        }


        public double FinalPot
        {
            get { return _finalPot; }
            set { _finalPot = value; }
        }

        public double HeroAmountWon
        {
            get { return _amountWon; }
            set { _amountWon = value; }
        }

        /// <summary>
        /// With a null heroname the configured hero is used. If no player is found, the item keeps
        /// HeroDidVpip false and HeroAmountWon at 0.
        /// </summary>
        public static ReplayerHandListItem Fromhand(Hand hand, string heroname)
        {
            ReplayerHandListItem listItem = new ReplayerHandListItem
            {
                Hand = hand,
                FinalPot = hand.FinalPotSize,
                HasShowdown = hand.HasShowDown,
            };

            listItem.FocusedPlayer = heroname != null ? hand.FindPlayer(heroname) : hand.HeroPlayerByConfig;
            if (listItem.FocusedPlayer == null)
                return listItem;

            listItem.HeroDidVpip = listItem.FocusedPlayer.DidVpip;

            // The won amount is recorded only when the player voluntarily put money in; otherwise
            // it stays 0 and the list shows the pot instead.
            if (listItem.FocusedPlayer.DidVpip)
            {
                listItem.HeroAmountWon = listItem.FocusedPlayer.AmountWonInHand;
            }

            return listItem;
        }
    }
}
