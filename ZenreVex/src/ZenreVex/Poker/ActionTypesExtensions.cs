/*
 * Converts poker action values between the ActionTypes enum, several text forms and the ActionType
 * enum, and sorts the actions into two sets. Bet and Check form one set and Call, Fold and Raise
 * the other; GetAnalogActionTypes, IsAnalogueTo and IsRaiseGroup all follow that split. Text
 * output comes in capitalized, lowercase, lowercase plural, appended "s" and one-letter forms, and
 * parsing accepts several spellings. Most conversions throw on a value they do not list, but
 * ToActionType returns null instead.
 */
using JalriVo;
using System;
using System.Collections.Generic;

namespace ZenreVex.Poker
{
    public static class ActionTypesExtensions
    {
        /// <summary>
        /// Returns the other members of the action's set, never the action itself. For example,
        /// Call gives Fold and Raise, and Bet gives only Check. A new list is built on every call,
        /// so a caller may change it without affecting later results. Values outside the five
        /// listed throw ArgumentException.
        /// </summary>
        public static List<ActionTypes> GetAnalogActionTypes(this ActionTypes action)
        {
            switch (action)
            {
                case ActionTypes.Bet:
                    return new List<ActionTypes> { ActionTypes.Check };
                case ActionTypes.Check:
                    return new List<ActionTypes> { ActionTypes.Bet };
                case ActionTypes.Call:
                    return new List<ActionTypes> { ActionTypes.Fold, ActionTypes.Raise };
                case ActionTypes.Fold:
                    return new List<ActionTypes> { ActionTypes.Call, ActionTypes.Raise };
                case ActionTypes.Raise:
                    return new List<ActionTypes> { ActionTypes.Fold, ActionTypes.Call };
                default:
                    throw new ArgumentException();
            }

        }

        /// <summary>
        /// True when both actions fall in the same set. Unlike GetAnalogActionTypes, this includes
        /// the action itself, so Bet.IsAnalogueTo(Bet) is true. Bet against Call is false. An
        /// unlisted first argument throws, but an unlisted second argument just returns false.
        /// </summary>
        public static bool IsAnalogueTo(this ActionTypes action, ActionTypes action1)
        {
            switch (action)
            {
                case ActionTypes.Bet:
                case ActionTypes.Check:
                    return action1 == ActionTypes.Bet || action1 == ActionTypes.Check;
                case ActionTypes.Call:
                case ActionTypes.Fold:
                case ActionTypes.Raise:
                    return action1 == ActionTypes.Call || action1 == ActionTypes.Fold || action1 == ActionTypes.Raise;
                default:
                    throw new ArgumentException("wrong action");
            }
        }

        public static string ToLongAbbrWithS(this ActionTypes type)
        {
            // Appends a char to the capitalized name, so Raise becomes "Raises" and Check becomes
            // "Checks". Any value ToLongAbbr rejects throws here too.
            return type.ToLongAbbr() + 's';
        }

        public static string ToLongAbbr(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return "Fold";
                case ActionTypes.Check:
                    return "Check";
                case ActionTypes.Bet:
                    return "Bet";
                case ActionTypes.Raise:
                    return "Raise";
                case ActionTypes.Call:
                    return "Call";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Lowercase third-person forms, the same words that ToActionType accepts in lowercase
        /// plural.
        /// </summary>
        public static string ToLongAbbrLowCaseS(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return "folds";
                case ActionTypes.Check:
                    return "checks";
                case ActionTypes.Bet:
                    return "bets";
                case ActionTypes.Raise:
                    return "raises";
                case ActionTypes.Call:
                    return "calls";
                default:
                    throw new ArgumentException();
            }
        }

        public static string ToLongAbbrLowCase(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return "fold";
                case ActionTypes.Check:
                    return "check";
                case ActionTypes.Bet:
                    return "bet";
                case ActionTypes.Raise:
                    return "raise";
                case ActionTypes.Call:
                    return "call";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Check maps to "X" so that it stays distinct from Call's "C".
        /// </summary>
        public static string ToShortAbr(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                    return "F";
                case ActionTypes.Check:
                    return "X";
                case ActionTypes.Bet:
                    return "B";
                case ActionTypes.Raise:
                    return "R";
                case ActionTypes.Call:
                    return "C";
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Gives the same letters as ToShortAbr but starts from the capitalized word. Matching is
        /// case-sensitive, so "fold" throws, with the rejected input as the exception message.
        /// </summary>
        public static string ToShorActionAbbr(this string actionStr)
        {
            switch (actionStr)
            {
                case "Fold":
                    return "F";
                case "Check":
                    return "X";
                case "Call":
                    return "C";
                case "Bet":
                    return "B";
                case "Raise":
                    return "R";
                default:
                    throw new ArgumentException(actionStr);
            }
        }

        /// <summary>
        /// Accepts the capitalized and lowercase forms, each singular or plural. Only the Fold and
        /// Check spellings also match when they end in a carriage return. Any other input,
        /// including null, returns null rather than throwing, so callers must check for it.
        /// </summary>
        public static ActionTypes? ToActionType(this string actionStr)
        {
            switch (actionStr)
            {
                case "Fold":
                case "fold":
                case "Folds":
                case "folds":
                case "Fold\r":
                case "fold\r":
                case "Folds\r":
                case "folds\r":
                    return ActionTypes.Fold;
                case "Check":
                case "check":
                case "Checks":
                case "checks":
                case "Check\r":
                case "check\r":
                case "Checks\r":
                case "checks\r":
                    return ActionTypes.Check;
                case "Call":
                case "call":
                case "Calls":
                case "calls":
                    return ActionTypes.Call;
                case "Bet":
                case "bet":
                case "Bets":
                case "bets":
                    return ActionTypes.Bet;
                case "Raise":
                case "raise":
                case "Raises":
                case "raises":
                    return ActionTypes.Raise;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps each ActionType member to the ActionTypes member of the same name. Any other value
        /// throws NotImplementedException.
        /// </summary>
        public static ActionTypes ToActionTypes(this ActionType type)
        {
            switch (type)
            {
                case ActionType.Fold:
                    return ActionTypes.Fold;
                case ActionType.Call:
                    return ActionTypes.Call;
                case ActionType.Bet:
                    return ActionTypes.Bet;
                case ActionType.Check:
                    return ActionTypes.Check;
                case ActionType.Raise:
                    return ActionTypes.Raise;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// True for the same three members that make up the Call/Fold/Raise set in IsAnalogueTo.
        /// Bet, Check and any other value fall through to false.
        /// </summary>
        public static bool IsRaiseGroup(this ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                case ActionTypes.Raise:
                case ActionTypes.Call:
                    return true;
            }
            return false;
        }

        public static bool IsFoldOrCheck(this ActionTypes type)
        {
            return type == ActionTypes.Fold || type == ActionTypes.Check;
        }
    }
}
