/*
 * Holds an ordered list of filter actions and tests whether that list appears as a contiguous run
 * inside another row's list. Overlaps slides this row's actions across the other row, compares
 * each pair with the action's own Overlaps, and reports the first offset where all pairs match.
 */
using ZenreVex.Poker;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Model
{
    [ProtoContract]
    public partial class ActionRow
    {
        [ProtoMember(1)]
        public List<ActionInFilter> Actions;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetActionsHash()
        {
            return Actions.AggregateToStr(x => x.Type.ToShortAbr());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDefault()
        {
            // A row with no actions counts as the default row.
            return Actions.Count == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Overlaps(ActionRow other, out int overlapStartingIndex)
        {
            overlapStartingIndex = 0;
            // A longer row can never fit inside a shorter one.
            if (other.Actions.Count < Actions.Count) return false;

            // When lengths differ, both rows must agree on whether any action has
            // OverlapHelper.ContainsRegFishPars set, or they do not overlap.
            if (other.Actions.Count > Actions.Count)
            {
                // Lets check FP as well
                var found = other.Actions.Any(x => x.OverlapHelper.ContainsRegFishPars);
                var found2 = Actions.Any(x => x.OverlapHelper.ContainsRegFishPars);

                if (found != found2) return false;
            }

            // Tries every start offset where this row still fits: with 2 actions here and 4 in
            // other, offsets 0, 1 and 2 are tried.
            for (int i = 0; i <= other.Actions.Count - Actions.Count; i++)
            {
                bool preloadOverlap = true;

                for (int a = 0; a < Actions.Count; a++)
                {
                    if (!Actions[a].Overlaps(other.Actions[i + a]))
                    {
                        preloadOverlap = false;
                        break;
                    }
                }

                if (preloadOverlap)
                {
                    // Only the first matching offset is reported.
                    overlapStartingIndex = i;
                    return true;
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Actions.AggregateToStr(x => x.ToString(), "; ");
        }
    }
}
