/*
 * Keeps a hero's fold, call, raise, bet and check counts as packed counters. Each long holds three
 * 21-bit slots at bit offsets 42, 21 and 0: one pair of longs covers fold/call/raise and another
 * covers bet/check, and in each pair one long counts cases and the other counts opportunities.
 * Increment adds one to the slot an action maps to, and AddData merges another instance slot by
 * slot. Each value property reads one slot from the cases long and the same slot from the
 * opportunities long, then passes both counts to StatValueHelper. Clone reuses AddData on a fresh
 * instance.
 */
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class NextHerosActionsStatData : ICloneable<NextHerosActionsStatData>
    {
        /// <summary>
        /// Cases for folds (slot at offset 42), calls (offset 21) and raises (offset 0); each slot
        /// is 21 bits wide, so it reads back as at most 2,097,151.
        /// </summary>
        [ProtoMember(1)] public long FoldCallRaiseCasesHeros;
        /// <summary>
        /// Opportunities, with the same slot layout as FoldCallRaiseCasesHeros.
        /// </summary>
        [ProtoMember(2)] public long FoldCallRaiseOppsHeros;
        /// <summary>
        /// Cases for bets (slot at offset 21) and checks (slot at offset 0).
        /// </summary>
        [ProtoMember(3)] public long BetCheckCasesHeros;
        /// <summary>
        /// Opportunities, with the same slot layout as BetCheckCasesHeros.
        /// </summary>
        [ProtoMember(4)] public long BetCheckOppsHeros;

        /// <summary>
        /// Adds one to the action's slot in the cases long when hitCase is true and in the
        /// opportunities long when hitOpp is true. The two flags are independent, so a call with
        /// only hitOpp set counts an opportunity but no case. Example: Call with both flags true
        /// adds 1 at offset 21 of each fold/call/raise long.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Increment(ActionTypes actionType, bool hitCase, bool hitOpp)
        {
            switch (actionType)
            {
                case ActionTypes.Fold:
                    FoldCallRaiseCasesHeros = hitCase
                        ? FoldCallRaiseCasesHeros.Increment(21, 42, 1)
                        : FoldCallRaiseCasesHeros;
                    FoldCallRaiseOppsHeros = hitOpp
                        ? FoldCallRaiseOppsHeros.Increment(21, 42, 1)
                        : FoldCallRaiseOppsHeros;
                    break;
                case ActionTypes.Call:
                    FoldCallRaiseCasesHeros = hitCase
                        ? FoldCallRaiseCasesHeros.Increment(21, 21, 1)
                        : FoldCallRaiseCasesHeros;
                    FoldCallRaiseOppsHeros = hitOpp
                        ? FoldCallRaiseOppsHeros.Increment(21, 21, 1)
                        : FoldCallRaiseOppsHeros;
                    break;
                case ActionTypes.Raise:
                    FoldCallRaiseCasesHeros = hitCase
                        ? FoldCallRaiseCasesHeros.Increment(21, 0, 1)
                        : FoldCallRaiseCasesHeros;
                    FoldCallRaiseOppsHeros = hitOpp
                        ? FoldCallRaiseOppsHeros.Increment(21, 0, 1)
                        : FoldCallRaiseOppsHeros;
                    break;
                case ActionTypes.Bet:
                    BetCheckCasesHeros = hitCase
                        ? BetCheckCasesHeros.Increment(21, 21, 1)
                        : BetCheckCasesHeros;
                    BetCheckOppsHeros = hitOpp
                        ? BetCheckOppsHeros.Increment(21, 21, 1)
                        : BetCheckOppsHeros;
                    break;
                case ActionTypes.Check:
                    BetCheckCasesHeros = hitCase ? BetCheckCasesHeros.Increment(21, 0, 1) : BetCheckCasesHeros;
                    BetCheckOppsHeros = hitOpp ? BetCheckOppsHeros.Increment(21, 0, 1) : BetCheckOppsHeros;
                    break;
                // Any other action type leaves all four counters unchanged.
                default:
                    return;
            }
        }

        /// <summary>
        /// Adds every slot of data into the same slot of this instance: it reads each 21-bit slot
        /// with GetBits and passes that count as the amount to Increment at the same offset. All
        /// three slots of all four longs are merged. data is dereferenced, so it cannot be null.
        /// Returns this so calls can chain, as Clone does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NextHerosActionsStatData AddData(NextHerosActionsStatData data)
        {
            FoldCallRaiseCasesHeros = FoldCallRaiseCasesHeros.Increment(21, 42,
                (int) data.FoldCallRaiseCasesHeros.GetBits(21, 42));
            FoldCallRaiseCasesHeros = FoldCallRaiseCasesHeros.Increment(21, 21,
                (int) data.FoldCallRaiseCasesHeros.GetBits(21, 21));
            FoldCallRaiseCasesHeros = FoldCallRaiseCasesHeros.Increment(21, 0,
                (int) data.FoldCallRaiseCasesHeros.GetBits(21, 0));

            FoldCallRaiseOppsHeros = FoldCallRaiseOppsHeros.Increment(21, 42,
                (int) data.FoldCallRaiseOppsHeros.GetBits(21, 42));
            FoldCallRaiseOppsHeros = FoldCallRaiseOppsHeros.Increment(21, 21,
                (int) data.FoldCallRaiseOppsHeros.GetBits(21, 21));
            FoldCallRaiseOppsHeros = FoldCallRaiseOppsHeros.Increment(21, 0,
                (int) data.FoldCallRaiseOppsHeros.GetBits(21, 0));

            BetCheckCasesHeros = BetCheckCasesHeros.Increment(21, 42,
                (int) data.BetCheckCasesHeros.GetBits(21, 42));
            BetCheckCasesHeros = BetCheckCasesHeros.Increment(21, 21,
                (int) data.BetCheckCasesHeros.GetBits(21, 21));
            BetCheckCasesHeros = BetCheckCasesHeros.Increment(21, 0,
                (int) data.BetCheckCasesHeros.GetBits(21, 0));

            BetCheckOppsHeros = BetCheckOppsHeros.Increment(21, 42,
                (int) data.BetCheckOppsHeros.GetBits(21, 42));
            BetCheckOppsHeros = BetCheckOppsHeros.Increment(21, 21,
                (int) data.BetCheckOppsHeros.GetBits(21, 21));
            BetCheckOppsHeros = BetCheckOppsHeros.Increment(21, 0,
                (int) data.BetCheckOppsHeros.GetBits(21, 0));

            return this;
        }

        /// <summary>
        /// Raise stat: slot 0 of the fold/call/raise cases long against the same slot of the
        /// opportunities long.
        /// </summary>
        public StatValue HeroRaisesValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StatValueHelper.GetStatValue((int) FoldCallRaiseCasesHeros.GetBits(21, 0),
                    (int) FoldCallRaiseOppsHeros.GetBits(21, 0));
            }
        }

        /// <summary>
        /// Call stat: slot 21 of the fold/call/raise longs, cases against opportunities.
        /// </summary>
        public StatValue HeroCallsValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StatValueHelper.GetStatValue(
                    (int) FoldCallRaiseCasesHeros.GetBits(21, 21),
                    (int) FoldCallRaiseOppsHeros.GetBits(21, 21));
            }
        }

        /// <summary>
        /// Fold stat: slot 42 of the fold/call/raise longs, cases against opportunities.
        /// </summary>
        public StatValue HeroFoldsValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StatValueHelper.GetStatValue(
                    (int) FoldCallRaiseCasesHeros.GetBits(21, 42),
                    (int) FoldCallRaiseOppsHeros.GetBits(21, 42));
            }
        }

        /// <summary>
        /// Bet stat: slot 21 of the bet/check longs, cases against opportunities.
        /// </summary>
        public StatValue HeroBetsValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StatValueHelper.GetStatValue(
                    (int) BetCheckCasesHeros.GetBits(21, 21),
                    (int) BetCheckOppsHeros.GetBits(21, 21));
            }
        }

        /// <summary>
        /// Check stat: slot 0 of the bet/check longs, cases against opportunities.
        /// </summary>
        public StatValue HeroChecksValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return StatValueHelper.GetStatValue((int) BetCheckCasesHeros.GetBits(21, 0),
                    (int) BetCheckOppsHeros.GetBits(21, 0));
            }
        }

        /// <summary>
        /// True once any opportunity slot in either pair is nonzero; cases on their own do not
        /// count.
        /// </summary>
        public bool HasOpps
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return BetCheckOppsHeros != 0 || FoldCallRaiseOppsHeros != 0; }
        }

        /// <summary>
        /// Builds a separate copy by merging this instance's slots into a new zeroed instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NextHerosActionsStatData Clone()
        {
            return new NextHerosActionsStatData().AddData(this);
        }
    }
}
