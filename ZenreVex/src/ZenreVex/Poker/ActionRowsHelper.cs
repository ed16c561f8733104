/*
 * Converts short action stamps, which are strings of the letters F, C, R, X and B, into preflop or
 * postflop row enum values. It also expands stamps into action types or readable words, and
 * compares rows by prefix. The static constructor fills two stamp lookup tables and two lists of
 * enum values other than None before any member is used. Both conversion methods cut a stamp to
 * its first three letters before the lookup, so longer action histories fall into the row of their
 * opening three actions. Blank stamps become None instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    public static class ActionRowsHelper
    {
        /// <summary>
        /// Built once in the static constructor from all values of the enum, with only None
        /// removed.
        /// </summary>
        public static readonly List<PostflopActionRows> AvailablePostflopRowsExceptNone;
        public static readonly List<PreflopActionRows> AvailablePreflopRowsExceptNone;

        /// <summary>
        /// Keys are every sequence of one to three letters that starts with C or R, where each
        /// later letter is F, C or R, plus the single key "X"; there are no B keys and no longer X
        /// keys.
        /// </summary>
        private static readonly Dictionary<string, PreflopActionRows> preflopDictionary;
        /// <summary>
        /// Holds the same F, C and R keys as the preflop table, plus three-letter-deep trees
        /// starting with X and with B, so postflop lookups need no fallback.
        /// </summary>
        private static readonly Dictionary<string, PostflopActionRows> postflopDictionary;

        static ActionRowsHelper()
        {
            AvailablePostflopRowsExceptNone = EnumHelper.GetValues<PostflopActionRows>().NotEqual(PostflopActionRows.None).ToList();
            AvailablePreflopRowsExceptNone = EnumHelper.GetValues<PreflopActionRows>().NotEqual(PreflopActionRows.None).ToList();

            preflopDictionary = new Dictionary<string, PreflopActionRows>
            {
                { "F", PreflopActionRows.F },
                { "C", PreflopActionRows.C },
                { "CF", PreflopActionRows.CF },
                { "CC", PreflopActionRows.CC },
                { "CR", PreflopActionRows.CR },
                { "CCF", PreflopActionRows.CCF },
                { "CCC", PreflopActionRows.CCC },
                { "CCR", PreflopActionRows.CCR },
                { "CRF", PreflopActionRows.CRF },
                { "CRC", PreflopActionRows.CRC },
                { "CRR", PreflopActionRows.CRR },

                { "R", PreflopActionRows.R },
                { "RF", PreflopActionRows.RF },
                { "RC", PreflopActionRows.RC },
                { "RR", PreflopActionRows.RR },
                { "RCF", PreflopActionRows.RCF },
                { "RCC", PreflopActionRows.RCC },
                { "RCR", PreflopActionRows.RCR },
                { "RRF", PreflopActionRows.RRF },
                { "RRC", PreflopActionRows.RRC },
                { "RRR", PreflopActionRows.RRR },
                
                { "X", PreflopActionRows.X },
            };

            postflopDictionary = new Dictionary<string, PostflopActionRows>
            {
                { "F", PostflopActionRows.F },
                { "C", PostflopActionRows.C },
                { "CF", PostflopActionRows.CF },
                { "CC", PostflopActionRows.CC },
                { "CR", PostflopActionRows.CR },
                { "CCF", PostflopActionRows.CCF },
                { "CCC", PostflopActionRows.CCC },
                { "CCR", PostflopActionRows.CCR },
                { "CRF", PostflopActionRows.CRF },
                { "CRC", PostflopActionRows.CRC },
                { "CRR", PostflopActionRows.CRR },

                { "R", PostflopActionRows.R },
                { "RF", PostflopActionRows.RF },
                { "RC", PostflopActionRows.RC },
                { "RR", PostflopActionRows.RR },
                { "RCF", PostflopActionRows.RCF },
                { "RCC", PostflopActionRows.RCC },
                { "RCR", PostflopActionRows.RCR },
                { "RRF", PostflopActionRows.RRF },
                { "RRC", PostflopActionRows.RRC },
                { "RRR", PostflopActionRows.RRR },
                
                { "X", PostflopActionRows.X },

                { "XF", PostflopActionRows.XF },
                { "XC", PostflopActionRows.XC },
                { "XR", PostflopActionRows.XR },
                { "XCF", PostflopActionRows.XCF },
                { "XCC", PostflopActionRows.XCC },
                { "XCR", PostflopActionRows.XCR },
                { "XRF", PostflopActionRows.XRF },
                { "XRC", PostflopActionRows.XRC },
                { "XRR", PostflopActionRows.XRR },

                { "B", PostflopActionRows.B },
                { "BF", PostflopActionRows.BF },
                { "BC", PostflopActionRows.BC },
                { "BR", PostflopActionRows.BR },
                { "BCF", PostflopActionRows.BCF },
                { "BCC", PostflopActionRows.BCC },
                { "BCR", PostflopActionRows.BCR },
                { "BRF", PostflopActionRows.BRF },
                { "BRC", PostflopActionRows.BRC },
                { "BRR", PostflopActionRows.BRR }
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PreflopActionRows ToPreflopActionRow(this string actionStamp)
        {
            PreflopActionRows result;

            if (!string.IsNullOrWhiteSpace(actionStamp))
            {
                // Only the first three letters count; for example "RRCF" becomes "RRC" and
                // resolves to RRC.
                if (actionStamp.Length > 3)
                    actionStamp = actionStamp.Substring(0, 3);

                if (preflopDictionary.TryGetValue(actionStamp, out result))
                    return result;

                // Preflop X sequences other than "X" itself are not keys, so "XC" or "XCF" all
                // collapse to X here; any other unknown stamp, such as "B" or "CX", throws.
                if (actionStamp.StartsWith("X"))
                    return PreflopActionRows.X;
                else
                    throw new InvalidOperationException($"Can't convert actionStamp '{actionStamp}' to PreflopActionRow");
            }
            else
            {
                // Null, empty and whitespace-only stamps all map to None.
                return PreflopActionRows.None;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PostflopActionRows ToPostflopActionRow(this string actionStamp)
        {
            PostflopActionRows result;

            if (!string.IsNullOrWhiteSpace(actionStamp))
            {
                if (actionStamp.Length > 3)
                    actionStamp = actionStamp.Substring(0, 3);

                // Has no X fallback because X-started stamps are keys here; an unknown stamp such
                // as "CB" or "XX" throws.
                if (postflopDictionary.TryGetValue(actionStamp, out result))
                    return result;
                else
                    throw new InvalidOperationException($"Can't convert actionStamp '{actionStamp}' to PostflopActionRow");
            }
            else
            {
                return PostflopActionRows.None;
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<ActionTypes> ActionStampToActionTypes(string actionStamp)
        {
            // Letters other than the five known ones are skipped without output, so "XZB" yields
            // Check then Bet. Because this is an iterator, a null stamp only throws once the
            // sequence is enumerated.
            foreach (var c in actionStamp)
            {
                if (c == 'X')
                    yield return ActionTypes.Check;
                else if (c == 'B')
                    yield return ActionTypes.Bet;
                else if (c == 'F')
                    yield return ActionTypes.Fold;
                else if (c == 'C')
                    yield return ActionTypes.Call;
                else if (c == 'R')
                    yield return ActionTypes.Raise;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ActionStampToFullActionsString(string actionStamp)
        {
            // Each letter appends its word, or nothing if unknown, followed by a space, and
            // CutLastChar then drops the final space; for example "XB" builds "Check Bet " and
            // returns "Check Bet". An unknown letter still appends its space, so "XZ" builds
            // "Check  " and returns "Check ".
            string result = null;
            foreach (var c in actionStamp)
            {
                if (c == 'X')
                    result += "Check";

                if (c == 'B')
                    result += "Bet";

                if (c == 'F')
                    result += "Fold";

                if (c == 'C')
                    result += "Call";

                if (c == 'R')
                    result += "Raise";

                result += " ";
            }

            return result.CutLastChar();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StartsWith(this PreflopActionRows row, PreflopActionRows subRow)
        {
            // Compares enum names as text, so CRF starts with CR and with C, and every row starts
            // with itself; this relies on the names spelling the stamp letters.
            return row.ToString().StartsWith(subRow.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StartsWith(this PostflopActionRows row, PostflopActionRows subRow)
        {
            // Uses the same name-prefix rule as the preflop overload, so for example BRC starts
            // with B and with BR but not with BC.
            return row.ToString().StartsWith(subRow.ToString());
        }
    }
}
