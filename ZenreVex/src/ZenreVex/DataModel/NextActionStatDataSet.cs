/*
 * Keeps per-action counts for a "next action" poker statistic, split between the hero and
 * villains, with each count packed into a 21-bit slice of a long so one long holds up to three
 * counters. Increment records one observed spot by bumping the case and/or opportunity slice for
 * the action taken. AddData merges another set slice by slice. The read-only properties pair a
 * case slice with the opportunity slice at the same offset to build a StatValue. Fold, call and
 * raise share one long at offsets 42, 21 and 0; bet and check share another at offsets 21 and 0,
 * and Clone is built on AddData.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The protobuf tags 1 to 8 identify the packed longs when serialized, so renumbering a tag or
    /// changing the slice layout would misread data that was already stored.
    /// </summary>
    [ProtoContract]
    public class NextActionStatDataSet : ICloneable<NextActionStatDataSet>
    {
        /// <summary>
        /// Counts times the hero actually folded (offset 42), called (offset 21) or raised (offset
        /// 0). Three 21-bit slices fit in 63 bits of the long, and each slice read back fits in a
        /// non-negative int.
        /// </summary>
        [ProtoMember(1)]
        public long FoldCallRaiseCasesHeros = 0;

        /// <summary>
        /// Opportunities for the same three hero actions, in the same slice layout, so each
        /// Hero*Value property reads one offset from both this field and FoldCallRaiseCasesHeros.
        /// </summary>
        [ProtoMember(2)]
        public long FoldCallRaiseOppsHeros = 0;

        /// <summary>
        /// Bet is counted at offset 21 and check at offset 0; Increment never writes offset 42 of
        /// the bet/check fields.
        /// </summary>
        [ProtoMember(3)]
        public long BetCheckCasesHeros = 0;

        [ProtoMember(4)]
        public long BetCheckOppsHeros = 0;
        
        /// <summary>
        /// Villain counterparts of the hero fields, with identical slice offsets so the same offset
        /// constants serve both sides.
        /// </summary>
        [ProtoMember(5)]
        public long FoldCallRaiseCasesVills = 0;

        [ProtoMember(6)]
        public long FoldCallRaiseOppsVills = 0;

        [ProtoMember(7)]
        public long BetCheckCasesVills = 0;

        [ProtoMember(8)]
        public long BetCheckOppsVills = 0;

        /// <summary>
        /// Adds each 21-bit slice of data into the matching slice of this instance, rather than
        /// adding the longs whole, which would let a sum past 21 bits run into the neighbouring
        /// counter. Returns this so the call can be chained, as Clone does; data must not be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NextActionStatDataSet AddData(NextActionStatDataSet data)
        {
            // Slices are merged from the high offset down, but each is independent, so the order
            // does not affect the result.
            BetCheckOppsVills = BitHelper.Increment(BetCheckOppsVills, 21, 42, (int)BitHelper.GetBits(data.BetCheckOppsVills, 21, 42));
            BetCheckOppsVills = BitHelper.Increment(BetCheckOppsVills, 21, 21, (int)BitHelper.GetBits(data.BetCheckOppsVills, 21, 21));
            BetCheckOppsVills = BitHelper.Increment(BetCheckOppsVills, 21, 0, (int)BitHelper.GetBits(data.BetCheckOppsVills, 21, 0));

            BetCheckCasesVills = BitHelper.Increment(BetCheckCasesVills, 21, 42, (int)BitHelper.GetBits(data.BetCheckCasesVills, 21, 42));
            BetCheckCasesVills = BitHelper.Increment(BetCheckCasesVills, 21, 21, (int)BitHelper.GetBits(data.BetCheckCasesVills, 21, 21));
            BetCheckCasesVills = BitHelper.Increment(BetCheckCasesVills, 21, 0, (int)BitHelper.GetBits(data.BetCheckCasesVills, 21, 0));

            // The offset-0 slice of the hero bet/check opportunities is merged here, apart from
            // its other two slices further down; each slice is still merged only once.
            BetCheckOppsHeros = BitHelper.Increment(BetCheckOppsHeros, 21, 0, (int)BitHelper.GetBits(data.BetCheckOppsHeros, 21, 0));

            FoldCallRaiseCasesVills = BitHelper.Increment(FoldCallRaiseCasesVills, 21, 42, (int)BitHelper.GetBits(data.FoldCallRaiseCasesVills, 21, 42));
            FoldCallRaiseCasesVills = BitHelper.Increment(FoldCallRaiseCasesVills, 21, 21, (int)BitHelper.GetBits(data.FoldCallRaiseCasesVills, 21, 21));
            FoldCallRaiseCasesVills = BitHelper.Increment(FoldCallRaiseCasesVills, 21, 0, (int)BitHelper.GetBits(data.FoldCallRaiseCasesVills, 21, 0));
            
            FoldCallRaiseOppsVills = BitHelper.Increment(FoldCallRaiseOppsVills, 21, 42, (int)BitHelper.GetBits(data.FoldCallRaiseOppsVills, 21, 42));
            FoldCallRaiseOppsVills = BitHelper.Increment(FoldCallRaiseOppsVills, 21, 21, (int)BitHelper.GetBits(data.FoldCallRaiseOppsVills, 21, 21));
            FoldCallRaiseOppsVills = BitHelper.Increment(FoldCallRaiseOppsVills, 21, 0, (int)BitHelper.GetBits(data.FoldCallRaiseOppsVills, 21, 0));

            FoldCallRaiseCasesHeros = BitHelper.Increment(FoldCallRaiseCasesHeros, 21, 42, (int) BitHelper.GetBits(data.FoldCallRaiseCasesHeros, 21, 42));
            FoldCallRaiseCasesHeros = BitHelper.Increment(FoldCallRaiseCasesHeros, 21, 21, (int) BitHelper.GetBits(data.FoldCallRaiseCasesHeros, 21, 21));
            FoldCallRaiseCasesHeros = BitHelper.Increment(FoldCallRaiseCasesHeros, 21, 0, (int) BitHelper.GetBits(data.FoldCallRaiseCasesHeros, 21, 0));

            FoldCallRaiseOppsHeros = BitHelper.Increment(FoldCallRaiseOppsHeros, 21, 42, (int) BitHelper.GetBits(data.FoldCallRaiseOppsHeros, 21, 42));
            FoldCallRaiseOppsHeros = BitHelper.Increment(FoldCallRaiseOppsHeros, 21, 21, (int) BitHelper.GetBits(data.FoldCallRaiseOppsHeros, 21, 21));
            FoldCallRaiseOppsHeros = BitHelper.Increment(FoldCallRaiseOppsHeros, 21, 0, (int) BitHelper.GetBits(data.FoldCallRaiseOppsHeros, 21, 0));
            
            BetCheckCasesHeros = BitHelper.Increment(BetCheckCasesHeros, 21, 42, (int) BitHelper.GetBits(data.BetCheckCasesHeros, 21, 42));
            BetCheckCasesHeros = BitHelper.Increment(BetCheckCasesHeros, 21, 21, (int) BitHelper.GetBits(data.BetCheckCasesHeros, 21, 21));
            BetCheckCasesHeros = BitHelper.Increment(BetCheckCasesHeros, 21, 0, (int) BitHelper.GetBits(data.BetCheckCasesHeros, 21, 0));
            
            // Completes the hero bet/check opportunities together with the offset-0 merge above.
            // Offset 42 is carried over for each bet/check field, even though Increment only fills
            // offsets 21 and 0 there.
            BetCheckOppsHeros = BitHelper.Increment(BetCheckOppsHeros, 21, 42, (int) BitHelper.GetBits(data.BetCheckOppsHeros, 21, 42));
            BetCheckOppsHeros = BitHelper.Increment(BetCheckOppsHeros, 21, 21, (int) BitHelper.GetBits(data.BetCheckOppsHeros, 21, 21));

            return this;
        }

        /// <summary>
        /// Records one observed spot. isHerosStat picks the hero or villain pair of fields,
        /// actionType picks the slice, and hitCase and hitOpp each add one to that slice
        /// independently, so an opportunity can be counted without a case. Any action outside the
        /// five handled leaves the set unchanged, since neither switch has a default. Example: a
        /// villain check with hitCase false and hitOpp true adds 1 only to the offset-0 slice of
        /// BetCheckOppsVills.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Increment(bool isHerosStat, ActionTypes actionType, bool hitCase, bool hitOpp)
        {
            if (isHerosStat)
            {
                switch (actionType)
                {
                    case ActionTypes.Fold:
                        // The updated long is assigned back because the field's value is passed
                        // into the call. On a miss, the field is reassigned to itself, so the
                        // other slices stay intact.
                        FoldCallRaiseCasesHeros = hitCase ? FoldCallRaiseCasesHeros.Increment(21, 42, 1) : FoldCallRaiseCasesHeros;
                        FoldCallRaiseOppsHeros = hitOpp ? FoldCallRaiseOppsHeros.Increment(21, 42, 1) : FoldCallRaiseOppsHeros;
                        break;

                    case ActionTypes.Call:
                        FoldCallRaiseCasesHeros = hitCase ? FoldCallRaiseCasesHeros.Increment(21, 21, 1) : FoldCallRaiseCasesHeros;
                        FoldCallRaiseOppsHeros = hitOpp ? FoldCallRaiseOppsHeros.Increment(21, 21, 1) : FoldCallRaiseOppsHeros;
                        break;

                    case ActionTypes.Raise:
                        FoldCallRaiseCasesHeros = hitCase ? FoldCallRaiseCasesHeros.Increment(21, 0, 1) : FoldCallRaiseCasesHeros;
                        FoldCallRaiseOppsHeros = hitOpp ? FoldCallRaiseOppsHeros.Increment(21, 0, 1) : FoldCallRaiseOppsHeros;
                        break;

                    // Bet uses offset 21 of the bet/check longs, matching the offset HeroBetsValue
                    // reads.
                    case ActionTypes.Bet:
                        BetCheckCasesHeros = hitCase ? BetCheckCasesHeros.Increment(21, 21, 1) : BetCheckCasesHeros;
                        BetCheckOppsHeros = hitOpp ? BetCheckOppsHeros.Increment(21, 21, 1) : BetCheckOppsHeros;
                        break;

                    case ActionTypes.Check:
                        BetCheckCasesHeros = hitCase ? BetCheckCasesHeros.Increment(21, 0, 1) : BetCheckCasesHeros;
                        BetCheckOppsHeros = hitOpp ? BetCheckOppsHeros.Increment(21, 0, 1) : BetCheckOppsHeros;
                        break;
                }
            }
            else
            {
                // Uses the same action-to-offset mapping as the hero branch, applied to the
                // villain fields.
                switch (actionType)
                {
                    case ActionTypes.Fold:
                        FoldCallRaiseCasesVills = hitCase ? FoldCallRaiseCasesVills.Increment(21, 42, 1) : FoldCallRaiseCasesVills;
                        FoldCallRaiseOppsVills = hitOpp ? FoldCallRaiseOppsVills.Increment(21, 42, 1) : FoldCallRaiseOppsVills;
                        break;

                    case ActionTypes.Call:
                        FoldCallRaiseCasesVills = hitCase ? FoldCallRaiseCasesVills.Increment(21, 21, 1) : FoldCallRaiseCasesVills;
                        FoldCallRaiseOppsVills = hitOpp ? FoldCallRaiseOppsVills.Increment(21, 21, 1) : FoldCallRaiseOppsVills;
                        break;

                    case ActionTypes.Raise:
                        FoldCallRaiseCasesVills = hitCase ? FoldCallRaiseCasesVills.Increment(21, 0, 1) : FoldCallRaiseCasesVills;
                        FoldCallRaiseOppsVills = hitOpp ? FoldCallRaiseOppsVills.Increment(21, 0, 1) : FoldCallRaiseOppsVills;
                        break;

                    case ActionTypes.Bet:
                        BetCheckCasesVills = hitCase ? BetCheckCasesVills.Increment(21, 21, 1) : BetCheckCasesVills;
                        BetCheckOppsVills = hitOpp ? BetCheckOppsVills.Increment(21, 21, 1) : BetCheckOppsVills;
                        break;

                    case ActionTypes.Check:
                        BetCheckCasesVills = hitCase ? BetCheckCasesVills.Increment(21, 0, 1) : BetCheckCasesVills;
                        BetCheckOppsVills = hitOpp ? BetCheckOppsVills.Increment(21, 0, 1) : BetCheckOppsVills;
                        break;
                }
            }
        }

        /// <summary>
        /// Each stat property reads the case and opportunity slices at one offset and hands them to
        /// StatValueHelper. Reading mismatched offsets would pair one action's cases with another
        /// action's opportunities.
        /// </summary>
        public StatValue HeroRaisesValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) FoldCallRaiseCasesHeros.GetBits(21, 0), (int) FoldCallRaiseOppsHeros.GetBits(21, 0));
        }

        public StatValue HeroCallsValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) FoldCallRaiseCasesHeros.GetBits(21, 21), (int) FoldCallRaiseOppsHeros.GetBits(21, 21));
        }

        public StatValue HeroFoldsValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) FoldCallRaiseCasesHeros.GetBits(21, 42), (int) FoldCallRaiseOppsHeros.GetBits(21, 42));
        }

        public StatValue HeroBetsValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) BetCheckCasesHeros.GetBits(21, 21), (int) BetCheckOppsHeros.GetBits(21, 21));
        }

        public StatValue HeroChecksValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) BetCheckCasesHeros.GetBits(21, 0), (int) BetCheckOppsHeros.GetBits(21, 0));
        }

        public StatValue VillRaisesValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) FoldCallRaiseCasesVills.GetBits(21, 0), (int) FoldCallRaiseOppsVills.GetBits(21, 0));
        }

        public StatValue VillCallsValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) FoldCallRaiseCasesVills.GetBits(21, 21), (int) FoldCallRaiseOppsVills.GetBits(21, 21));
        }

        public StatValue VillFoldsValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) FoldCallRaiseCasesVills.GetBits(21, 42), (int) FoldCallRaiseOppsVills.GetBits(21, 42));
        }

        public StatValue VillBetsValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) BetCheckCasesVills.GetBits(21, 21), (int) BetCheckOppsVills.GetBits(21, 21));
        }

        public StatValue VillChecksValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) BetCheckCasesVills.GetBits(21, 0), (int) BetCheckOppsVills.GetBits(21, 0));
        }

        /// <summary>
        /// Raise cases at offset 0 are paired with the combined villain opportunity total rather
        /// than the raise-only count. This gives the raise and check figures against a limp one
        /// shared opportunity total.
        /// </summary>
        public StatValue NextVillOnBBRaiseAgainstLimp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) FoldCallRaiseCasesVills.GetBits(21, 0), NextVillOnBBAgainstLimpOpps);
        }

        /// <summary>
        /// Check cases at offset 0 are paired with the same combined total used by
        /// NextVillOnBBRaiseAgainstLimp.
        /// </summary>
        public StatValue NextVillOnBBCheckAgainstLimp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => StatValueHelper.GetStatValue((int) BetCheckCasesVills.GetBits(21, 0), NextVillOnBBAgainstLimpOpps);
        }

        /// <summary>
        /// Sums the offset-0 opportunity slices of both villain longs. For example, 3 raise
        /// opportunities and 5 check opportunities return 8. Each slice is cast to int before
        /// adding, and two 21-bit values cannot overflow an int.
        /// </summary>
        public int NextVillOnBBAgainstLimpOpps
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (int) FoldCallRaiseOppsVills.GetBits(21, 0) + (int) BetCheckOppsVills.GetBits(21, 0);
        }

        /// <summary>
        /// True only when the offset-0 (check) slice of villain bet/check opportunities is above
        /// zero; the bet slice is not consulted.
        /// </summary>
        public bool HasVillBetCheckOpps
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (int) BetCheckOppsVills.GetBits(21, 0) > 0;
        }

        /// <summary>
        /// Tests each whole packed long against zero, so a nonzero value in any slice of either
        /// hero opportunity field makes this true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasOppsOnHerosAction()
        {
            return FoldCallRaiseOppsHeros != 0 || BetCheckOppsHeros != 0;
        }

        /// <summary>
        /// Same whole-long test as HasOppsOnHerosAction, applied to the villain opportunity fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasOppsOnVillsAction()
        {
            return BetCheckOppsVills != 0 || FoldCallRaiseOppsVills != 0;
        }

        /// <summary>
        /// Builds a copy by merging this instance into a fresh zero-valued set, so each slice
        /// reaches the copy through the same per-slice merge as AddData. Every field is a long, so
        /// the copy shares no state with the original.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NextActionStatDataSet Clone()
        {
            return new NextActionStatDataSet().AddData(this);
        }
    }
}
