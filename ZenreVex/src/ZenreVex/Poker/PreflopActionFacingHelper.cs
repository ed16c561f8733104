/*
 * Classifies the preflop actions before a player, given as a string of letters, into a
 * PreflopActionFacing value. It works in stages: it drops F, tests the all-X and single-C cases,
 * then rewrites X as C and matches raise and call patterns. Anything unmatched becomes Other. It
 * also builds a list of every PreflopActionFacing value except Other.
 */
using System.Linq;
using System.Runtime.CompilerServices;

using Common;

using ZenreVex.Common;
using System.Collections.Generic;

namespace ZenreVex.Poker
{
    public static class PreflopActionFacingHelper
    {
        /// <summary>
        /// Built once when the type initializes, from EnumHelper.GetValues filtered with NotEqual.
        /// </summary>
        public static readonly List<PreflopActionFacing> AllPreflopActionFacingExceptOther = 
            EnumHelper.GetValues<PreflopActionFacing>()
                        .NotEqual(PreflopActionFacing.Other).ToList();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PreflopActionFacing ActionStampToPreflopActionFacing(string actionStamp)
        {
            switch (actionStamp)
            {
                // This check comes first so the CountOf test below never sees null; an empty or
                // blank stamp counts as Unopened.
                case var _ when string.IsNullOrWhiteSpace(actionStamp):
                case var _ when actionStamp.CountOf('F') == actionStamp.Length:
                    return PreflopActionFacing.Unopened;
                default:
                    // With F removed, "FFC" becomes "C" and returns OneLimper.
                    actionStamp = actionStamp.Remove("F");

                    switch (actionStamp)
                    {
                        // A stamp made only of X after the folds are dropped, for example "FXX",
                        // returns BlindPostersOutOfQueue before X is rewritten.
                        case var _ when actionStamp.CountOf('X') == actionStamp.Length:
                            return PreflopActionFacing.BlindPostersOutOfQueue;

                        case "C":
                            return PreflopActionFacing.OneLimper;
                    }

                    // From here X counts as C: "XC" becomes "CC" and gives TwoOrMoreLimpers, and
                    // "RX" becomes "RC" and gives RaiseAndOneCall.
                    actionStamp = actionStamp.Replace("X", "C");

                    switch (actionStamp)
                    {
                        // A lone "C" already returned OneLimper above, so an all-C stamp here
                        // holds at least two calls.
                        case var _ when actionStamp.CountOf('C') == actionStamp.Length:
                            return PreflopActionFacing.TwoOrMoreLimpers;

                        case "R":
                            return PreflopActionFacing.OneRaise;

                        // The exact "RC" case comes before the R-plus-calls pattern, so one call
                        // maps here and "RCC" maps to RaiseAndTwoOrMoreCalls.
                        case "RC":
                            return PreflopActionFacing.RaiseAndOneCall;

                        case var _ when actionStamp.StartsWith("R") &&
                                        actionStamp.CountOf('C') == actionStamp.Length - 1:
                            return PreflopActionFacing.RaiseAndTwoOrMoreCalls;

                        case "RR":
                            return PreflopActionFacing.TwoRaises;

                        // Stamps such as "CR" or "RCR" match no case and return Other.
                        default:
                            return PreflopActionFacing.Other;
                    }
            }
        }
    }
}
