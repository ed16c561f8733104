/*
 * Fluent builder that fills one DisplayOptions object. Every property or method writes into the
 * shared _displayOptions and returns the same builder, so chained calls add up and a later
 * position call overwrites an earlier one. Composite shortcuts such as BTNvsCO are just two
 * chained position setters. Build hands back that same instance, so calls made after Build still
 * change it.
 */
using System;
using ZenreVex.Common;
using ZenreVex.Poker;
using Range = ZenreVex.Common.Range;

namespace ZenreVex.Model.Builders
{
    public class DisplayOptionsBuilder
    {
        /// <summary>
        /// Created with the builder and never replaced; all setters mutate it in place.
        /// </summary>
        public DisplayOptions _displayOptions = new DisplayOptions();

        /// <summary>
        /// These are properties with side effects: merely reading one sets a flag on the options.
        /// </summary>
        public DisplayOptionsBuilder IsReg => Change(x => x.IsReg = true);
        public DisplayOptionsBuilder IsFish => Change(x => x.IsFish = true);
        /// <summary>
        /// Sets the range to 0 through right, e.g. HandsCountMax(50) gives Range(0, 50).
        /// </summary>
        public DisplayOptionsBuilder HandsCountMax(int right)
        {
            return HandsCount(0, right);
        }
        public DisplayOptionsBuilder HandsCountMin(int left)
        {
            // The upper bound is positive infinity, so HandsCountMin(100) matches any count of 100
            // or more.
            return Change(x => x.HandsRange = new ZenreVex.Common.Range(left, double.PositiveInfinity));
        }
        public DisplayOptionsBuilder HandsCount(int left, int right)
        {
            return Change(x => x.HandsRange = new ZenreVex.Common.Range(left, right));
        }

        /// <summary>
        /// Sets Position to the first named seat and HerosPosition to the second; MP1vsMP2 yields
        /// Position MP1 and HerosPosition MP2.
        /// </summary>
        public DisplayOptionsBuilder MP1vsMP2 => PlayerMP1.HeroMP2;
        public DisplayOptionsBuilder COvsEP => PlayerCO.HeroEP;
        public DisplayOptionsBuilder BTNvsEP => PlayerBTN.HeroEP;
        public DisplayOptionsBuilder SBvsEP => PlayerSB.HeroEP;
        public DisplayOptionsBuilder BBvsEP => PlayerBB.HeroEP;
        public DisplayOptionsBuilder BTNvsCO => PlayerBTN.HeroCO;
        public DisplayOptionsBuilder SBvsCO => PlayerSB.HeroCO;
        public DisplayOptionsBuilder BBvsCO => PlayerBB.HeroCO;
        public DisplayOptionsBuilder SBvsBTN => PlayerSB.HeroBTN;
        public DisplayOptionsBuilder BBvsBTN => PlayerBB.HeroBTN; 
        /// <summary>
        /// Positions combine as bit flags, so EP covers all six early seats at once.
        /// </summary>
        public DisplayOptionsBuilder PlayerEP { get { return PlayerPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2); } }
        public DisplayOptionsBuilder PlayerMP1 => PlayerPosition(Positions.MP1);
        public DisplayOptionsBuilder PlayerMP2 => PlayerPosition(Positions.MP2);
        public DisplayOptionsBuilder PlayerCO => PlayerPosition(Positions.CO);
        public DisplayOptionsBuilder PlayerBTN => PlayerPosition(Positions.BTN);
        public DisplayOptionsBuilder PlayerSB => PlayerPosition(Positions.SB);
        public DisplayOptionsBuilder PlayerBB => PlayerPosition(Positions.BB);
        public DisplayOptionsBuilder PlayerBlinds => PlayerPosition(Positions.SB | Positions.BB);

        /// <summary>
        /// The Hero members go through VillainPosition, which writes HerosPosition.
        /// </summary>
        public DisplayOptionsBuilder HeroEP { get { return VillainPosition(Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2); } }
        public DisplayOptionsBuilder HeroMP1 => VillainPosition(Positions.MP1);
        public DisplayOptionsBuilder HeroMP2 => VillainPosition(Positions.MP2);
        public DisplayOptionsBuilder HeroCO => VillainPosition(Positions.CO);
        public DisplayOptionsBuilder HeroBTN => VillainPosition(Positions.BTN);
        public DisplayOptionsBuilder HeroSB => VillainPosition(Positions.SB);
        public DisplayOptionsBuilder HeroBB => VillainPosition(Positions.BB);
        public DisplayOptionsBuilder HeroBlinds => VillainPosition(Positions.SB | Positions.BB);

        public DisplayOptionsBuilder IsOutOfPositionToHeroPreflop => Change(x => x.IsOutOfPositionToHeroPreflop = true);
        public DisplayOptionsBuilder IsInPositionToHeroPreflop => Change(x => x.IsInPositionToHeroPreflop = true);               

        public DisplayOptionsBuilder PlayerPosition(Positions pos)
        {
            _displayOptions.Position = pos;
            return this;
        }
        /// <summary>
        /// Despite its name it sets HerosPosition, not a villain field; Position is set only by
        /// PlayerPosition.
        /// </summary>
        public DisplayOptionsBuilder VillainPosition(Positions pos)
        {
            _displayOptions.HerosPosition = pos;
            return this;
        }
        public DisplayOptionsBuilder Change(Action<DisplayOptions> action)
        {
            action(_displayOptions);
            return this;
        }

        public DisplayOptions Build()
        {
            return _displayOptions;
        }
    }
}
