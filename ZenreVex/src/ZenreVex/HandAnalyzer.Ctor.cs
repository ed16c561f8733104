using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex
{
    public partial class HandAnalyzer
    {
        /// <summary>
        /// Prepares a hand for the filters' checks: the action sequences of each street, the players' hand strengths,
        /// the hero and where the hero sits.
        /// </summary>
        /// <param name="statRangesProxy">Checks the stat ranges of the filters' actions; null: they are not checked.</param>
        public HandAnalyzer(Hand hand, IActionHitsStatRanges statRangesProxy = null)
        {
            _hand = hand;
            _statRangesProxy = statRangesProxy;
            // Built once per hand. It maps each street to the action-sequence hashes found on it,
            // and each hash to the matching action lists that every filter check looks up.
            _hittedCasesCache = ActionSubsBuilder.BuildSubs(hand.StreetDatas);
            _handStrengthAnalyzer = new HandStrengthAnalyzer(hand);

            // With no hero among the players, every hero position flag below stays false.
            HeroPlayer = hand.Players.FirstOrDefault(x => x.IsHero);
            IsHeroInHand = HeroPlayer != null;
            IsHeroOnBB = IsHeroInHand && HeroPlayer.Position == Positions.BB;
            IsHeroOnSB = IsHeroInHand && HeroPlayer.Position == Positions.SB;
            IsHeroOnBBorSBOnPreflop = IsHeroOnBB || IsHeroOnSB;
        }
    }
}
