/*
 * Turns a dictionary of hand-option parameters into typed fields. Build reads flags with GetBool
 * and bounded values with GetRange, and it gets the player position by casting the stored number
 * to Positions. The fields stay at their defaults until Build runs, and Build returns the same
 * helper so construction and reading can be chained. Flags, the position and GetRange results are
 * null when their keys are missing.
 */
using System;
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Poker;
using JetBrains.Annotations;

namespace ZenreVex.Model
{
    public class HandOptionsParametersOverlayHelper : EnumParametersHelper<HandOptionParameters>
    {
        public Range BigBlindRange;

        public bool? HeroOnBB;
        public bool? HeroOnSB;
        public bool? HeroOnSbOrBB;

        public Range ChipsumRange;

        public Range PlayersInHandRange;

        public bool? IsZoom;

        public Range AnteRange;

        public bool? IsFishOnBB;
        public bool? IsFishOnSB;
        public bool? IsFishOnSBorBB;

        public bool? IsRegsOnBlinds;
        public bool? IsSomebodyPostedBlindsOutOfQueue;

        public bool? IsHeroOnStraddle;
        public bool? HasStraddle;
        public bool? HasNoStraddle;

        public bool? IsFishOnStraddle;
        public bool? IsRegOnStraddle;

        public Range BBHiddenRange;
        public Range BuyInHiddenRange;

        public Positions? PlayersPosition;

        /// <summary>
        /// This property is computed from Pars on every read instead of being cached. The stored
        /// double is converted to Positions by an explicit cast, so a stored 2 becomes the member
        /// whose value is 2, and a missing key gives null.
        /// </summary>
        public Positions? _playersPosition
        {
            get
            {
                if (Pars.TryGetValue(HandOptionParameters.PlayersPosition, out var res))
                {
                    return (Positions)res;
                }
                else
                {
                    return null;
                }
            }
        }

        public HandOptionsParametersOverlayHelper([NotNull] Dictionary<HandOptionParameters, double> pars) : base(pars)
        {
        }

        public HandOptionsParametersOverlayHelper Build()
        {
            //BigBlind
            BigBlindRange = GetRange(HandOptionParameters.BBLeft, HandOptionParameters.BBRight);

            HeroOnBB = GetBool(HandOptionParameters.HeroOnBb);
            HeroOnSB = GetBool(HandOptionParameters.HeroOnSB);
            HeroOnSbOrBB = GetBool(HandOptionParameters.HeroOnSBOrBB);

            //Chipsum
            ChipsumRange = GetRange(HandOptionParameters.ChipsumLeft, HandOptionParameters.ChipsumRight);
            PlayersInHandRange = GetRange(HandOptionParameters.PlayersInHandLeft, HandOptionParameters.PlayersInHandRight);

            IsZoom = GetBool(HandOptionParameters.IsZoom);
            
            //Ante
            AnteRange = GetRange(HandOptionParameters.AnteLeft, HandOptionParameters.AnteRight);
            

            IsFishOnBB = GetBool(HandOptionParameters.FishOnBB);
            IsFishOnSB = GetBool(HandOptionParameters.FishOnSB);
            IsFishOnSBorBB = GetBool(HandOptionParameters.FishOnSBorBB);
            IsRegsOnBlinds = GetBool(HandOptionParameters.RegsOnBlinds);
            IsSomebodyPostedBlindsOutOfQueue = GetBool(HandOptionParameters.SomebodyPostedBlindsOutOfQueue);

            IsHeroOnStraddle = GetBool(HandOptionParameters.HeroOnStraddle);
            HasStraddle = GetBool(HandOptionParameters.HasStraddle);
            HasNoStraddle = GetBool(HandOptionParameters.HasNoStraddle);
            IsFishOnStraddle = GetBool(HandOptionParameters.IsFishOnStraddle);
            IsRegOnStraddle = GetBool(HandOptionParameters.IsRegOnStraddle);

            // Unlike GetRange results, these two ranges are never null. The left bound is fixed at
            // 0, and a missing right key gives 0 to positive infinity.
            BBHiddenRange = new Range(0, GetDouble(HandOptionParameters.BBHiddenRight) ?? double.PositiveInfinity);
            BuyInHiddenRange = new Range(0, GetDouble(HandOptionParameters.BuyInHiddenRight) ?? double.PositiveInfinity);

            // Copies the computed property into the field once, so later changes to Pars do not
            // reach PlayersPosition until Build runs again.
            PlayersPosition = _playersPosition;

            return this;
        }
    }
}
