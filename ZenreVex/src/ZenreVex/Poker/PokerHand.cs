using System.Collections.Generic;

namespace ZenreVex.Poker
{
    /// <summary>
    /// A made poker hand: its type, the cards that make it (the deciding cards first, kickers last)
    /// and the ranks of its groups in order of importance.
    /// </summary>
    public class PokerHand
    {
        /// <summary>
        /// Type fills the top bits of Rank. PokerHands values must therefore rise with hand
        /// strength, or GetBest5 picks the wrong hand.
        /// </summary>
        public PokerHands Type { get; internal set; }

        /// <summary>
        /// Cards of the hand, ordered: the cards of the largest (then highest) group first, kickers last
        /// </summary>
        public List<Card> Cards { get; internal set; }

        /// <summary>
        /// Rank of the first group: the pair of a Pair, the higher pair of TwoPairs, the trips of a FullHouse,
        /// the highest card of a HighCard, Straight or Flush. 0 if absent.
        /// </summary>
        public int TopCardNmb { get; internal set; }
        /// <summary>
        /// Each of these numbers takes 4 bits of Rank, so it must stay within 0..15. Ranks run
        /// 2..14, with the ace as 1 in a wheel, and 0 marks an absent group. For example, kings
        /// with A, Q, J gives Top 13, Second 14, Third 12, Fourth 11, Fifth 0, so the low 20 bits
        /// are 0xDECB0.
        /// </summary>
        public int SecondCardNmb { get; internal set; }
        public int ThirdCardNmb { get; internal set; }
        public int FourthCardNmb { get; internal set; }
        public int FifthCardNmb { get; internal set; }

        /// <summary>
        /// Strength of the hand: the greater the stronger, equal for hands that tie
        /// </summary>
        public uint Rank => ((uint)Type << 20) | ((uint)TopCardNmb << 16) | ((uint)SecondCardNmb << 12)
                            | ((uint)ThirdCardNmb << 8) | ((uint)FourthCardNmb << 4) | (uint)FifthCardNmb;

        public override string ToString() => Type + ": " + string.Concat(Cards);
    }
}
