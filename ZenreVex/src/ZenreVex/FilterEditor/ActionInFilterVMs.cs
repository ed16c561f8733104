/*
 * Declares Prism aggregator events and a static helper that converts between a poker ActionTypes
 * value plus a player/villain flag and the combined FilterActionTypes enum. Four of the events
 * carry an ActionInFilterViewModel and one carries an ActionRowViewModel. GetType builds the
 * combined value, and GetActionType and IsPlayersAction take it apart again. For each of the ten
 * Player/Villain values handled, GetType(f.GetActionType(), f.IsPlayersAction()) gives back f.
 */
using ZenreVex.Common;
using Microsoft.Practices.Prism.Events;
using System;
using ZenreVex.Model;
using ZenreVex.Poker;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Each of these four events delivers the affected ActionInFilterViewModel as its payload to
    /// subscribers of the event aggregator.
    /// </summary>
    public class ActionInFilterSelected : CompositePresentationEvent<ActionInFilterViewModel> { }
    public class ActionInFilterUnselected : CompositePresentationEvent<ActionInFilterViewModel> { }
    public class ActionAdded : CompositePresentationEvent<ActionInFilterViewModel> { }
    public class ActionRemoved : CompositePresentationEvent<ActionInFilterViewModel> { }

    /// <summary>
    /// Unlike the events above, this one carries the whole row view model rather than a single
    /// action.
    /// </summary>
    public class ActionRowRemoved : CompositePresentationEvent<ActionRowViewModel> { }

    public static class FilterActionTypesHelper
    {
        /// <summary>
        /// The flag selects the Player or Villain family, and the action picks the member within
        /// it. For example, (Raise, true) gives PlayerRaises and (Raise, false) gives
        /// VillainRaises.
        /// </summary>
        public static FilterActionTypes GetType(ActionTypes actionType, Boolean isPlayersAction)
        {
            if (isPlayersAction)
            {
                switch (actionType)
                {
                    case ActionTypes.Bet: return FilterActionTypes.PlayerBets;
                    case ActionTypes.Call: return FilterActionTypes.PlayerCalls;
                    case ActionTypes.Raise: return FilterActionTypes.PlayerRaises;
                    case ActionTypes.Fold: return FilterActionTypes.PlayerFolds;
                    case ActionTypes.Check: return FilterActionTypes.PlayerChecks;
                    // Any action other than the five listed breaks out of the switch and reaches
                    // the exception below.
                    default: break;
                }
            }

            else
            {
                switch (actionType)
                {
                    case ActionTypes.Bet: return FilterActionTypes.VillainBets;
                    case ActionTypes.Call: return FilterActionTypes.VillainCalls;
                    case ActionTypes.Raise: return FilterActionTypes.VillainRaises;
                    case ActionTypes.Fold: return FilterActionTypes.VillainFolds;
                    case ActionTypes.Check: return FilterActionTypes.VillainChecks;
                    default: break;
                }
            }

            // Reached only for ActionTypes values outside Bet, Call, Raise, Fold and Check,
            // whichever way the flag is set.
            throw new NotImplementedException();
        }

        /// <summary>
        /// The Player and Villain variants collapse to the same ActionTypes, so the side is lost
        /// here and must be read with IsPlayersAction.
        /// </summary>
        public static ActionTypes GetActionType(this FilterActionTypes filterActionType)
        {
            switch (filterActionType)
            {
                case FilterActionTypes.PlayerBets:
                case FilterActionTypes.VillainBets:
                    return ActionTypes.Bet;

                case FilterActionTypes.PlayerCalls:
                case FilterActionTypes.VillainCalls:
                    return ActionTypes.Call;

                case FilterActionTypes.PlayerChecks:
                case FilterActionTypes.VillainChecks:
                    return ActionTypes.Check;

                case FilterActionTypes.PlayerRaises:
                case FilterActionTypes.VillainRaises:
                    return ActionTypes.Raise;

                case FilterActionTypes.PlayerFolds:
                case FilterActionTypes.VillainFolds:
                    return ActionTypes.Fold;
                    
                default:
                    // Any FilterActionTypes value not listed above throws instead of returning a
                    // default.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns true only for the five Player values.
        /// </summary>
        public static Boolean IsPlayersAction(this FilterActionTypes filterActionType)
        {
            switch (filterActionType)
            {
                case FilterActionTypes.PlayerBets:
                case FilterActionTypes.PlayerCalls:
                case FilterActionTypes.PlayerRaises:
                case FilterActionTypes.PlayerFolds:
                case FilterActionTypes.PlayerChecks:
                    return true;

                case FilterActionTypes.VillainBets:
                case FilterActionTypes.VillainCalls:
                case FilterActionTypes.VillainRaises:
                case FilterActionTypes.VillainFolds:
                case FilterActionTypes.VillainChecks:
                    return false;
            }

            // An unlisted value also ends here, so false alone does not prove the value is a
            // Villain action.
            return false;
        }
    }
}
