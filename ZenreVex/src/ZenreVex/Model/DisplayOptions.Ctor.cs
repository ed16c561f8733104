using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    public partial class DisplayOptions
    {
        /// <summary>
        /// Shows the stat always (what IsDefault checks): on every street, for every position of the player and the hero,
        /// at tables of 2 to 10 players (assumed, as the players left), any stack, blinds, ante, hands and opportunities,
        /// no filter to hit or to miss, any room.
        /// </summary>
        public DisplayOptions()
        {
            // Straddle is included, so Position and HerosPosition equal exactly the set IsDefault
            // compares against. A change here must also be made there.
            Position = HerosPosition = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 |
                                       Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
            ShowOnPreflop = ShowOnFlop = ShowOnTurn = ShowOnRiver = true;
            // Both player-count ranges are checked by IsDefault against Default's values. The
            // other ranges must stay ZeroToInf, which IsDefault checks directly.
            InitialPlayersRange = new Range(2, 10);
            PlayersLeftRange = new Range(2, 10);
            BBRange = Range.ZeroToInf;
            InitialStacksizeInMRange = Range.ZeroToInf;
            EffInitialStacksizeInMRange = Range.ZeroToInf;
            InitialStacksizeInBBRange = Range.ZeroToInf;
            EffInitialStacksizeInBBRange = Range.ZeroToInf;
            HandsRange = Range.ZeroToInf;
            HerosInitialStacksizeInBBRange = Range.ZeroToInf;
            HerosInitialStacksizeInMRange = Range.ZeroToInf;
            Ante = Range.ZeroToInf;
            EffInitialStackVsHeroInBB = Range.ZeroToInf;
            EffInitialStackVsHeroInM = Range.ZeroToInf;
            Chipsum = Range.ZeroToInf;
            EffStackOnFirstActionRange = Range.ZeroToInf;
            EffStackOnFirstActionAmongVpipedRange = Range.ZeroToInf;
            Opportunities = Range.ZeroToInf;
            EffInitialStackAmongNextPlayersInBB = Range.ZeroToInf;
            EffInitialStackAmongNextPlayersInM = Range.ZeroToInf;
            // Empty lists, not null, since IsDefault and HasDynamicOpitons read Count. The room
            // lists stay null, which IsDefault also requires.
            FiltersToHit = new List<int>();
            ExcludingFilters = new List<int>();
        }
    }
}
