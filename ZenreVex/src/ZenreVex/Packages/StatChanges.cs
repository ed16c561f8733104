/*
 * Holds optional tweaks (player and villain positions, bet-sizing bounds, a name parameter, an
 * override name and a callback) and applies them to a Filter in one pass. ApplyToFilter first
 * rewrites preflop action positions, then rebuilds filter.Name step by step, each step building on
 * the previous name.
 */
using System;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Packages
{
    public class StatChanges
    {
        public Positions? PlayerPositions;

        public Positions? VillainPositions;

        public Range PlayerStackRange;

        public Range VillainStackRange;

        public Range PlayerEffectiveStackRange;

        public Range VillainEffectiveStackRange;

        public Action<Filter> ActionOnFilter;

        public double? BetSizingLeft;

        public double? BetSizingRight;

        public string Parameter;

        public string Name;

        public void ApplyToFilter(Filter filter)
        {
            if (PlayerPositions != null)
            {
                // The player's chosen position is stored as a hand option, while the player's own
                // preflop actions are widened to every listed position.
                filter.HandOptions.AddOrSet(HandOptionParameters.PlayersPosition, (double)PlayerPositions.Value);
                filter.GetAllPlayerActions(Streets.Preflop).ForEach(x => x.Positions = Positions.Straddle | Positions.UTG |
                                                                                       Positions.UTG1 | Positions.UTG2 |
                                                                                       Positions.MP | Positions.MP1 | Positions.MP2 |
                                                                                       Positions.CO | Positions.BTN | Positions.SB | Positions.BB);
            }
            if (VillainPositions != null)
            {
                filter.GetAllActions(Streets.Preflop).Where(x => x.IsVillainsAction).ForEach(a => a.Positions = VillainPositions.Value);
                filter.GetFirstActions(x => x.IsVillainsAction, Streets.Preflop).ForEach(a => a.Positions = VillainPositions.Value);
            }

            // Exactly one naming branch runs per combination; with neither position set the name
            // is left as it was.
            if (PlayerPositions != null && VillainPositions == null)
                filter.Name = PackageNameHelper.SetPositions(PlayerPositions.Value, filter.Name);
            else if (PlayerPositions != null && VillainPositions != null)
                filter.Name = PackageNameHelper.SetPositionsVsPositions(PlayerPositions.Value, VillainPositions.Value, filter.Name);
            else if (PlayerPositions == null && VillainPositions != null)
                filter.Name = PackageNameHelper.SetVsPositions(VillainPositions.Value, filter.Name);

            // The callback runs after position naming but before bet-sizing and parameter naming,
            // so those are applied to whatever name it leaves.
            ActionOnFilter?.Invoke(filter);
            if ((BetSizingLeft != null || BetSizingRight != null))
                filter.Name = PackageNameHelper.SetBetSizingInBB(BetSizingLeft ?? 0.0, BetSizingRight ?? double.PositiveInfinity, filter.Name);
            if (Parameter != null)
                filter.Name = PackageNameHelper.AddParameter(filter.Name, Parameter);

            // An explicit Name replaces everything built above.
            if (Name != null)
                filter.Name = Name;
        }
    }
}
