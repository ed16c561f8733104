/*
 * Decides whether a recorded poker action matches a bet-sizing option, either as the player's own
 * action (ActionHitCase) or as an opponent's (ActionHitOpp). Both check the action type and street
 * stage, then an amount and a stacksize expressed in the unit the option selects: fraction of pot,
 * big blinds, M, or relative to the previous action. All-in flags on the option filter the result
 * last. For calls and checks, the amount and stacksize come from the previous non-fold action. For
 * opponent bets and raises, the whole range of amounts the action could have had is tested for
 * overlap, not the exact amount.
 */
using System;
using System.Runtime.CompilerServices;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex
{
    public static class BetSizingHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ActionHitCase(ActionInHand actionInHand, BetSizingOption bsOption, PlayerInHand playerInHand)
        {
            // A call is measured by the action it answers: calling a 3 BB raise is matched against
            // a BB range using 3, read from PreviousNonFoldAction, so with no such action nothing
            // can match.
            if (bsOption.ActionType == ActionTypes.Call || bsOption.ActionType == ActionTypes.Check)//case when player call bb
            {
                if (actionInHand.PreviousNonFoldAction == null)
                    return false;

                if (actionInHand.Type == bsOption.ActionType &&
                    actionInHand.Street.ToHandStage() == bsOption.HandStage &&
                    (bsOption.AmountRange.Contains(ActionAmount(actionInHand.PreviousNonFoldAction, bsOption), 0.001)) &&
                    bsOption.StacksizeToXRange.Contains(CurrentActionStacksize(actionInHand.PreviousNonFoldAction, bsOption)))
                {
                    // IsAllin demands an almost-all-in action; NotAllin then rejects almost-all-in
                    // actions; with neither flag set, any action passing the range checks matches.
                    if (!bsOption.IsAllin || actionInHand.PreviousNonFoldAction.IsAlmostAllin)
                    {
                        if (bsOption.NotAllin)
                            return !actionInHand.PreviousNonFoldAction.IsAlmostAllin;

                        return true;
                    }
                }
            }
            else
            {
                if (actionInHand.Type == bsOption.ActionType &&
                    actionInHand.Street.ToHandStage() == bsOption.HandStage)
                {
                    if (bsOption.AmountRange.Contains(ActionAmount(actionInHand, bsOption), 0.001) &&
                        bsOption.StacksizeToXRange.Contains(CurrentActionStacksize(actionInHand, bsOption), 0.001))
                    {
                        if (!bsOption.IsAllin || actionInHand.IsAlmostAllin)
                        {
                            if (bsOption.NotAllin)
                                return !actionInHand.IsAlmostAllin;

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ActionHitOpp(ActionInHand actionInHand, BetSizingOption bsOption, PlayerInHand playerInHand, Hand hand)
        {
            if (bsOption.ActionType == ActionTypes.Call || bsOption.ActionType == ActionTypes.Check)//case when player call bb
            {
                if (actionInHand.PreviousNonFoldAction == null)
                    return false;

                // Unlike ActionHitCase, types are compared with IsAnalogueTo rather than exact
                // equality.
                if (actionInHand.Type.IsAnalogueTo(bsOption.ActionType) &&
                    actionInHand.Street.ToHandStage() == bsOption.HandStage &&
                   (bsOption.AmountRange.Contains(ActionAmount(actionInHand.PreviousNonFoldAction, bsOption), 0.001)) &&
                    bsOption.StacksizeToXRange.Contains(CurrentActionStacksize(actionInHand.PreviousNonFoldAction, bsOption)))
                {
                    if (!bsOption.IsAllin || actionInHand.PreviousNonFoldAction.IsAlmostAllin)
                    {
                        if (bsOption.NotAllin)
                            return !actionInHand.PreviousNonFoldAction.IsAlmostAllin;

                        return true;
                    }
                }
            }
            else
            {
                if (actionInHand.Type.IsAnalogueTo(bsOption.ActionType) &&
                    actionInHand.Street.ToHandStage() == bsOption.HandStage &&
                    GetPossibleAmountRange(actionInHand, bsOption, hand).Intersect(bsOption.AmountRange, 0.001) &&
                    bsOption.StacksizeToXRange.Contains(CurrentActionStacksize(actionInHand, bsOption), 0.001))
                {
                    // A raise option matches only if raising was possible at that point; bets,
                    // calls and checks need nothing further.
                    if (bsOption.ActionType == ActionTypes.Raise)
                        return actionInHand.IsRaisePossible;
                    else
                        return true;
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static private double CurrentActionStacksize(ActionInHand a, BetSizingOption b)
        {
            // The first unit flag set wins, in the order ToPot, InBB, InM, ToPrevAction; for
            // example a 300 effective stack facing a 100 pot gives 3.
            if (b.ToPot)
                return a.EffStacksize / a.EffPotBeforeAction;
            else if (b.InBB)
                return a.EffStacksizeInBB;
            else if (b.InM)
                return a.EffStacksizeInM;
            else if (b.ToPrevAction)
                return a.EffStacksizeToPrevAction;
            else
                throw new ArgumentException("wrong stacksize type");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static private double ActionAmount(ActionInHand a, BetSizingOption b)
        {
            // Uses the same flag order as CurrentActionStacksize, so amount and stacksize are
            // always read in the same unit.
            if (b.ToPot)
                return a.AmountToPot;

            if (b.InBB)
                return a.AmountEffInBB;

            if (b.InM)
                return a.AmountEffInM;

            if (b.ToPrevAction)
                return a.AmountToPrevAction;

            throw new ArgumentException("wrong amount type");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Common.Range GetPossibleAmountRange(ActionInHand actionInHand, BetSizingOption bs, Hand hand)
        {
            Common.Range range;

            // Bets and raises start from the action's precomputed chip ranges, cloned before
            // scaling; a call or check becomes the single point AmountToCall.
            if (bs.ActionType == ActionTypes.Bet)
                range = actionInHand.PossibleBetAmountRange.Clone();
            else if (bs.ActionType == ActionTypes.Raise)
                range = actionInHand.PossibleRaiseAmountRange.Clone();
            else if (bs.ActionType == ActionTypes.Call || bs.ActionType == ActionTypes.Check)
                range = new Common.Range(actionInHand.AmountToCall, actionInHand.AmountToCall);
            else
                throw new InvalidOperationException("in GetPossibleAmountRamge can't be bs.ActionType == Check");

            // Chip amounts are divided into the option's unit, checking InBB first here: a
            // possible bet of 40 to 100 with a 20 big blind becomes 2 to 5.
            if (bs.InBB)
                return range.Divide(hand.BBAmount);

            if (bs.InM)
                return range.Divide(hand.M);

            if (bs.ToPot)
                return range.Divide(actionInHand.EffPotBeforeAction);

            if (bs.ToPrevAction)
            {
                // Relative sizing needs a previous action with a positive amount; otherwise a
                // default Range is returned rather than dividing by zero.
                if (actionInHand.PreviousNonFoldAction != null && actionInHand.PreviousNonFoldAction.Amount > 0)
                    return range.Divide(actionInHand.PreviousNonFoldAction.Amount);
                else
                    return new Common.Range();
            }

            // Reached only when the option sets none of the four unit flags.
            throw new NotImplementedException();
        }
    }
}
