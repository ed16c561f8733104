/*
 * Turns an ordered list of parsed actions into one flag record per player (voluntary entry, limp,
 * preflop raise and the chances for each), and reads an action type from the reader's current
 * characters. The helpers share no state. Action order matters: whether a raise came earlier
 * decides the limp flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess {
    public class ParseHhHelper {
        /// <summary>
        /// Returns one record per nickname. Each record is shaped mostly by that player's first
        /// typed action.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<PlayerLightParseData> GetPlayerLightParseData(List<ActionParsedData> actions, string smallBlindNickname) {
            // Keying by nickname keeps one record per player. Later folds, calls and checks by a
            // player already present are ignored.
            var result = new Dictionary<string, PlayerLightParseData>();

            // Set by the first raise and never cleared. After it, no one gets HadLimpOpp or
            // DidLimp. For example, a call before any raise counts as a limp, while a call after
            // one does not.
            bool wasRaise = false;
            foreach (var action in actions) {
                if (action.Type != null) {
                    switch (action.Type) {
                        case ActionTypes.Fold:
                            if (result.ContainsKey(action.Nickname)) continue;
                            // The small blind never gets a limp opportunity, even before a raise.
                            result.Add(action.Nickname, new PlayerLightParseData {Nickname = action.Nickname, HadVpipOpp = true, HadLimpOpp = !wasRaise && smallBlindNickname != action.Nickname});
                            break;
                        case ActionTypes.Call:
                            if (result.ContainsKey(action.Nickname)) continue;
                            result.Add(action.Nickname, new PlayerLightParseData {Nickname = action.Nickname, HadVpipOpp = true, DidVpip = true, HadLimpOpp = !wasRaise && smallBlindNickname != action.Nickname, DidLimp = !wasRaise && smallBlindNickname != action.Nickname});
                            break;
                        case ActionTypes.Raise:
                            if (!result.ContainsKey(action.Nickname)) {
                                result.Add(action.Nickname, new PlayerLightParseData {Nickname = action.Nickname, HadVpipOpp = true, DidVpip = true, DidPfr = true, HadLimpOpp = !wasRaise && smallBlindNickname != action.Nickname});
                            } else {
                                // A raise after an earlier call or check keeps the earlier flags
                                // and only adds DidPfr.
                                result[action.Nickname].DidPfr = true;
                            }
                            wasRaise = true;
                            break;
                        case ActionTypes.Check:
                            if (result.ContainsKey(action.Nickname)) continue;
                            // Compares by reference with the list's final element. A check that
                            // closes the list records only HadVpipOpp; an earlier check counts as
                            // entering and limping.
                            bool lastAction = action == actions.Last();
                            result.Add(action.Nickname, new PlayerLightParseData {Nickname = action.Nickname, HadVpipOpp = true, DidVpip = !lastAction, DidLimp = !lastAction, HadLimpOpp = !lastAction});
                            break;
                    }
                } else if (action.IsAllin != null) {
                    // Untyped all-in actions add a player who entered voluntarily, with no limp or
                    // raise flags.
                    if (action.IsAllin.Value) {
                        if (!result.ContainsKey(action.Nickname)) result.Add(action.Nickname, new PlayerLightParseData {Nickname = action.Nickname, HadVpipOpp = true, DidVpip = true});
                    }
                }
            }

            return result.Values.ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ActionTypes? ReadActionTypeByChars(StringReader reader) {
            // The first character picks the type, and each branch advances the reader by a fixed
            // count.
            if (reader.Current == 'f') {
                reader.Skip(5);
                return ActionTypes.Fold;
            } else if (reader.Current == 'r') {
                reader.Skip(6);
                return ActionTypes.Raise;
            } else if (reader.Current == 'c' && reader.NextChar == 'a') {
                reader.Skip(5);
                return ActionTypes.Call;
            } else if (reader.Current == 'c') {
                reader.Skip(6);
                return ActionTypes.Check;
            } else if (reader.Current == 'b') {
                reader.Skip(4);
                return ActionTypes.Bet;
            } else {
                // Unrecognised characters return null and leave the reader where it was.
                return null;
            }
        }
    }
}
