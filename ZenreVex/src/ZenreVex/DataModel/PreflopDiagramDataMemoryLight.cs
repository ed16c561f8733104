/*
 * Keeps per-hand preflop records for a range diagram, with raise and call hand totals and two
 * case/opportunity counter pairs, all serializable through protobuf-net. AddHand records one entry
 * per hand and sizing and bumps a total only the first time a hand id appears. The read methods
 * filter the records and either sort them by date into a proxy or id list, or sum ActionProfit per
 * range group or per bet sizing. AddData merges another instance by summing counters and appending
 * records, and Clone applies it to a fresh instance. syncRoot guards the record list, but the
 * integer counters are changed outside that lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Only fields tagged ProtoMember are written. The numbers are wire tags, so renumbering them
    /// stops previously stored data from reading back into the right fields.
    /// </summary>
    [ProtoContract]
    public class PreflopDiagramDataMemoryLight
    {
        /// <summary>
        /// Counts distinct hand ids whose first AddHand record was a raise, plus totals merged in
        /// through AddData.
        /// </summary>
        [ProtoMember(1)]
        public int TotalHandsRaise;

        [ProtoMember(2)]
        public int TotalHandsCall;

        [ProtoMember(3)]
        public List<PreflopCellHandData> PreflopCellDatas;

        /// <summary>
        /// RaiseCases and RaiseOpps feed RaiseStatValue and are changed only by IncrementRaiseStat
        /// and AddData. They are independent of the record list.
        /// </summary>
        [ProtoMember(4)]
        public int RaiseCases;

        [ProtoMember(5)]
        public int RaiseOpps;

        [ProtoMember(6)]
        public int CallCases;

        [ProtoMember(7)]
        public int CallOpps;

        public StatValue RaiseStatValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return StatValueHelper.GetStatValue(RaiseCases, RaiseOpps); }
        }

        public StatValue CallStatValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return StatValueHelper.GetStatValue(CallCases, CallOpps); }
        }

        /// <summary>
        /// Not serialized. It guards PreflopCellDatas in every method that reads or changes the
        /// list.
        /// </summary>
        readonly object syncRoot = new object();
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEmpty()
        {
            // The stat counters and the record list are ignored, so an instance touched only by
            // IncrementRaiseStat still reports empty.
            return TotalHandsCall == 0 && TotalHandsRaise == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddHand(PocketCards cards, int handId, bool insert, bool isVsHeroHand, int datePlayed, bool isRaise, int betSizingId, double actionProfit, bool facedRaiseOrBet,
            bool allowHandDuplicates = false)
        {
            // The cell number is stored with the record and later used as an index into
            // preflopRange arrays.
            byte cellNmb = (byte)cards.GetPreflopCellNmb();

            bool existingHand = false;

            lock (syncRoot)
            {
                if (PreflopCellDatas == null)
                    PreflopCellDatas = new List<PreflopCellHandData>();

                // A linear scan of every record. The same hand id with a different sizing is
                // accepted as an extra record of that hand, e.g. hand 5 stored once with sizing 1
                // and once with sizing 2.
                foreach (PreflopCellHandData cellHandData in PreflopCellDatas)
                {
                    if (cellHandData.HandId == handId)
                    {
                        if (allowHandDuplicates == false && cellHandData.BetSizingId == betSizingId)
                        {
                            // Thrown before anything is added, so both the list and the totals
                            // stay unchanged.
                            throw new InvalidOperationException("trying to add duplicate into preflop data:handId = " + handId);
                        }

                        existingHand = true;
                    }
                }

                PreflopCellDatas.AddOrInsert(new PreflopCellHandData(cellNmb, handId, isVsHeroHand, datePlayed, isRaise, betSizingId, actionProfit, facedRaiseOrBet), insert);
            }

            // Example: hand 7 added as a raise, then hand 7 added again as a call with another
            // sizing, leaves TotalHandsRaise at 1 and TotalHandsCall at 0.
            if (existingHand == false)
            {
                TotalHandsRaise += isRaise ? 1 : 0;
                TotalHandsCall += isRaise ? 0 : 1;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IncrementRaiseStat(bool hitCase, bool hitOpp)
        {
            // Case and opportunity are counted independently, so a caller may bump the opportunity
            // alone.
            if (hitCase)
                RaiseCases++;

            if (hitOpp)
                RaiseOpps++;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IncrementCallStat(bool hitCase, bool hitOpp)
        {
            if (hitCase)
                CallCases++;

            if (hitOpp)
                CallOpps++;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<int> GetHandsIdsAll(bool? raisedAction)
        {
            // This null check runs before the lock is taken.
            if (PreflopCellDatas == null)
                return new List<int>();
            lock (syncRoot)
            {
                if (raisedAction != null)
                {
                    // The raise filter applies per record, so a hand with both raise and call
                    // records can appear under either value. Distinct keeps the first occurrence
                    // of each id in the sorted order.
                    return PreflopCellDatas
                        .Where(x => x.StoresRaisedHand == raisedAction.Value)
                        .ToList()
                        .SortBy(x => -x.DatePlayed)
                        .Select(x => x.HandId)
                        .Distinct();
                }

                return PreflopCellDatas
                    .ToList()
                    .SortBy(x => -x.DatePlayed)
                    .Select(x => x.HandId)
                    .Distinct();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PreflopDiagramDataProxy GetDataProxy(bool vsHero = false, int betSizingId = 0, bool toSort = true, bool[] preflopRange = null,
            bool exludeIfFacedRaiseOrBet = false, bool selectDistinctHands = true)
        {
            PreflopDiagramDataProxy proxy = new PreflopDiagramDataProxy();

            // Equality uses HandId alone, so Distinct keeps one record per hand, whichever comes
            // first in the sequence.
            ComparerLamda<PreflopCellHandData> cellHandEquality =
                new ComparerLamda<PreflopCellHandData>(x => x.HandId, x => x.HandId.GetHashCode(), true);

            if (PreflopCellDatas != null)
                lock (syncRoot)
                {
                    IEnumerable<PreflopCellHandData> handDatas;

                    // vsHero takes precedence, so betSizingId is ignored when it is true. A
                    // betSizingId of 0 means no sizing filter.
                    if (vsHero)
                        handDatas = PreflopCellDatas
                            .Where(x => x.IsVsHero);
                    else if (betSizingId != 0)
                        handDatas = PreflopCellDatas
                            .Where(x => x.BetSizingId == betSizingId);
                    else
                        handDatas = PreflopCellDatas;

                    // Deduplication runs before sorting, so the record kept for a hand is the
                    // earliest in list order, not the newest. Its raise flag then decides where
                    // the proxy counts it.
                    if (selectDistinctHands)
                        handDatas = handDatas.Distinct(cellHandEquality);

                    if (toSort)
                        handDatas = handDatas.ToList().SortBy(x => -x.DatePlayed);

                    if (preflopRange == null)
                    {
                        foreach (PreflopCellHandData handData in handDatas.Where(x => exludeIfFacedRaiseOrBet == false || !x.FacedRaiseOrBet))
                        {
                            proxy.AddHand(handData.StoresRaisedHand, handData.CellNmb, handData.HandId);
                        }

                        return proxy;
                    }

                    // preflopRange must have an entry for every CellNmb stored, since it is
                    // indexed directly.
                    foreach (PreflopCellHandData handData in handDatas.Where(x => preflopRange[x.CellNmb]).Where(x => exludeIfFacedRaiseOrBet == false || !x.FacedRaiseOrBet))
                    {
                        proxy.AddHand(handData.StoresRaisedHand, handData.CellNmb, handData.HandId);
                    }
                }

            // Reached with an empty proxy when no records exist.
            return proxy;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<PreflopRangeGroup, ActionProfitHandCount> GetActionProfitGroupData(List<PreflopRangeGroup> groups, bool? isRaiseFilter)
        {
            // A record counts toward every group whose range contains its cell, so overlapping
            // groups both count it. Groups with no matching record are absent from the result.
            Dictionary<PreflopRangeGroup, ActionProfitHandCount> dataValuePairs = new Dictionary<PreflopRangeGroup, ActionProfitHandCount>();

            lock (syncRoot)
            {
                if (PreflopCellDatas != null)
                {
                    foreach (PreflopCellHandData preflopCellHandData in PreflopCellDatas.Where(x => isRaiseFilter == null || x.StoresRaisedHand == isRaiseFilter.Value))
                    {
                        foreach (PreflopRangeGroup preflopRangeGroup in groups)
                        {
                            if (preflopRangeGroup.PreflopRange[preflopCellHandData.CellNmb])
                            {
                                ActionProfitHandCount data;
                                if (dataValuePairs.TryGetValue(preflopRangeGroup, out data))
                                {
                                    data.Increment(preflopCellHandData.ActionProfit);
                                }
                                else
                                {
                                    dataValuePairs.Add(preflopRangeGroup, new ActionProfitHandCount().Increment(preflopCellHandData.ActionProfit));
                                }
                            }
                        }
                    }
                }
            }

            return dataValuePairs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<int, ActionProfitHandCount> GetBetSizingActionProfitData()
        {
            Dictionary<int, ActionProfitHandCount> dataValuePairs = new Dictionary<int, ActionProfitHandCount>();

            lock (syncRoot)
            {
                if (PreflopCellDatas != null)
                {
                    foreach (PreflopCellHandData preflopCellHandData in PreflopCellDatas)
                    {
                        // A sizing id of 0 is treated as no sizing here, just as GetDataProxy
                        // treats it as no filter.
                        if (preflopCellHandData.BetSizingId != 0)
                        {
                            ActionProfitHandCount data;
                            if (dataValuePairs.TryGetValue(preflopCellHandData.BetSizingId, out data))
                            {
                                data.Increment(preflopCellHandData.ActionProfit);
                            }
                            else
                            {
                                dataValuePairs.Add(preflopCellHandData.BetSizingId, new ActionProfitHandCount().Increment(preflopCellHandData.ActionProfit));
                            }
                        }
                    }
                }
            }

            return dataValuePairs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PreflopDiagramDataMemoryLight AddData(PreflopDiagramDataMemoryLight data)
        {
            // No duplicate check is made, so merging the same instance twice doubles the totals
            // and repeats every record. These sums run outside the lock.
            TotalHandsRaise += data.TotalHandsRaise;
            TotalHandsCall += data.TotalHandsCall;
            RaiseCases += data.RaiseCases;
            RaiseOpps += data.RaiseOpps;
            CallCases += data.CallCases;
            CallOpps += data.CallOpps;

            lock (syncRoot)
            {
                if (PreflopCellDatas == null)
                {
                    // A new list is made, so later adds to this instance do not grow the other
                    // instance's list. The other instance's lock is not taken while reading it.
                    if (data.PreflopCellDatas != null)
                        PreflopCellDatas = data.PreflopCellDatas.ToList();
                }
                else
                {
                    if (data.PreflopCellDatas != null)
                        PreflopCellDatas.AddRange(data.PreflopCellDatas);
                }
            }

            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PreflopDiagramDataMemoryLight Clone()
        {
            // Relies on AddData's null handling: a source without records yields a clone whose
            // list is still null.
            return new PreflopDiagramDataMemoryLight().AddData(this);
        }
    }
}
