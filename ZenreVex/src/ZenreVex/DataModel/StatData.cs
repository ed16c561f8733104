/*
 * Accumulates one filter's statistics over many hands: the case and opportunity counters, the
 * action-profit sum with its running mean and standard deviation, and optional sub-records for
 * diagrams, board groups, next actions, bet sizings and dated buckets. Update records one checked
 * hand, while AddData and IncrementExpressionsVariables fold in another StatData. Sub-records
 * start null and are created on first use through the Get… accessors, so code reading the fields
 * directly must handle null. Update reads Cases before its closing IncrementCase, so the profit
 * statistics see the count from before the current hand.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.DataView;
using ZenreVex.Common;
using ZenreVex.Model;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
	/// <summary>
	/// Member numbers fix the protobuf layout of stored data, so existing numbers must not be
	/// changed or reused.
	/// </summary>
	[ProtoContract]
	public class StatData
	{
		/// <summary>
		/// Numerator of the stat percentage; Opportunities is its denominator.
		/// </summary>
		[ProtoMember(1)]
		public Int32 Cases = 0;
		[ProtoMember(2)]
		public Int32 Opportunities = 0;
		[ProtoMember(3)]
		public PreflopDiagramDataMemoryLight PreflopDiagramData = null;
		[ProtoMember(4)]
		public PostflopDiagramDataMemoryLight PostflopDiagramData = null;
		[ProtoMember(5)]
		public Int32 VsHeroCases = 0;
		[ProtoMember(6)]
		public Int32 VsHeroOpps = 0;
		/// <summary>
		/// Dated buckets of cases and opportunities, each covering StartDate to EndDate as day
		/// hashes.
		/// </summary>
		[ProtoMember(7)]
		public List<StatDataPeriodical> StatDatasByPreriod = null;
        [ProtoMember(8)]
		public List<BoardGroupStatData> BoardStatDatas = null;
        [ProtoMember(9)]
        public NextActionStatDataSet NextActionsStatDatas = null;
		[ProtoMember(10)]
		public Int32 WonHandCases = 0;
		[ProtoMember(11)]
		public Int32 WentToSdCases = 0;
		[ProtoMember(12)]
		public Int32 WonHandAtSdCases = 0;
        [ProtoMember(13)]
        public BetSizingDataSet BetSizingDataSet;
        /// <summary>
        /// Sum of action profit over case hands, folds included.
        /// </summary>
        [ProtoMember(14)]
        public float ActionProfit = 0;
        /// <summary>
        /// Running mean of action profit over non-fold case hands, kept together with
        /// ActionProfitDispersion.
        /// </summary>
        [ProtoMember(15)]
        public float ActionProfitAverage = 0;
        /// <summary>
        /// Standard deviation, the square root of the variance, that goes with ActionProfitAverage.
        /// </summary>
        [ProtoMember(16)]
        public float ActionProfitDispersion = 0.0f;
        private float amountWon = 0.0f;
        /// <summary>
        /// Serialized through the property as member 17, with the private field as its storage.
        /// </summary>
        [ProtoMember(17)]
        public float AmountWon
        {
            get { return amountWon; }
            set { amountWon = value; }
        }

        /// <summary>
        /// Merges another StatData into this one and returns this, so calls can be chained. Where
        /// only the other side has a sub-record, a clone of it is taken; otherwise the other's data
        /// is added into this side's own record.
        /// </summary>
        public StatData AddData(StatData statData)
        {
            ActionProfit += statData.ActionProfit;

            AmountWon += statData.AmountWon;

            // Guards the weighted mean against division by zero when both sides have no cases.
            if (statData.Cases + Cases > 0)
            {
                var oldProfitAverage = ActionProfitAverage;
                // Weighted mean: 2 cases averaging 10 plus 3 cases averaging 20 gives (20 + 60) /
                // 5 = 16.
                var newProfitAverage = (statData.ActionProfitAverage * statData.Cases + oldProfitAverage * Cases) / (statData.Cases + Cases);
                // Reads the old average and the old Cases, so this has to run before the average
                // is replaced and before Cases is summed below.
                ActionProfitDispersion = CountNewDispersion(ActionProfitDispersion, ActionProfitAverage, Cases,
                    statData.ActionProfitDispersion, statData.ActionProfitAverage, statData.Cases, newProfitAverage);
                ActionProfitAverage = newProfitAverage;
            }

            // Counters are summed only after the profit statistics, which need the counts from
            // before the merge.
            Cases += statData.Cases; Opportunities += statData.Opportunities; VsHeroCases += statData.VsHeroCases; VsHeroOpps += statData.VsHeroOpps;

            WonHandCases += statData.WonHandCases; WentToSdCases += statData.WentToSdCases; WonHandAtSdCases += statData.WonHandAtSdCases;

            if (statData.PreflopDiagramData != null)
            {
                if (PreflopDiagramData == null)
                    PreflopDiagramData = statData.PreflopDiagramData.Clone();
                else
                    PreflopDiagramData.AddData(statData.PreflopDiagramData);
            }

            if (statData.PostflopDiagramData != null)
            {
                if (PostflopDiagramData == null)
                    PostflopDiagramData = statData.PostflopDiagramData.Clone();
                else
                    PostflopDiagramData.AddData(statData.PostflopDiagramData);
            }

            if (statData.BoardStatDatas != null)
            {
                if (BoardStatDatas == null)
                    BoardStatDatas = statData.BoardStatDatas.Select(x => x.Clone()).ToList();
                else
                {
                    foreach (BoardGroupStatData otherBoardStatData in statData.BoardStatDatas)
                    {
                        // Board groups are matched by BoardGroupId, and any group this side lacks
                        // is appended as a clone.
                        var boardStatData = BoardStatDatas.FirstOrDefault(x => x.BoardGroupId == otherBoardStatData.BoardGroupId);
                        if (boardStatData == null)
                            BoardStatDatas.Add(otherBoardStatData.Clone());
                        else
                            boardStatData.AddData(otherBoardStatData);
                    }
                }
            }

            if (statData.NextActionsStatDatas != null)
            {
                if (NextActionsStatDatas == null)
                    NextActionsStatDatas = statData.NextActionsStatDatas.Clone();
                else
                    NextActionsStatDatas.AddData(statData.NextActionsStatDatas);
            }

            if (statData.BetSizingDataSet != null)
            {
                if (this.BetSizingDataSet == null)
                    this.BetSizingDataSet = statData.BetSizingDataSet.Clone();
                else
                    this.BetSizingDataSet.AddData(statData.BetSizingDataSet);
            }

            if (statData.StatDatasByPreriod != null)
            {
                if (StatDatasByPreriod == null)
                    StatDatasByPreriod = statData.StatDatasByPreriod.Select(x => x.Clone()).ToList();
                else
                {
                    foreach (StatDataPeriodical otherStatDataByPeriod in statData.StatDatasByPreriod)
                    {
                        // Buckets are matched by exact StartDate here, not by the date-range test
                        // that IncrementPeriodicalStat uses.
                        StatDataPeriodical statDataByPeriod = StatDatasByPreriod.FirstOrDefault(x => x.StartDate == otherStatDataByPeriod.StartDate);
                        if (statDataByPeriod == null)
                            StatDatasByPreriod.Add(otherStatDataByPeriod.Clone());
                        else
                            statDataByPeriod.AddData(otherStatDataByPeriod);
                    }
                }
            }

            return this;
        }

		/// <summary>
		/// Sums only the plain counters; profit, AmountWon and every sub-record are left unchanged.
		/// </summary>
		public StatData IncrementExpressionsVariables(StatData statData)
		{
			Cases += statData.Cases; Opportunities += statData.Opportunities; VsHeroCases += statData.VsHeroCases; VsHeroOpps += statData.VsHeroOpps;
			WonHandCases += statData.WonHandCases; WentToSdCases += statData.WentToSdCases; WonHandAtSdCases += statData.WonHandAtSdCases;

			return this;
		}

        /// <summary>
        /// Records one hand's check result. A hand that is not an opportunity changes nothing.
        /// insert and allowDuplicatesInDiagrams are passed through to the diagram AddHand calls.
        /// </summary>
        public StatData Update(CheckFilterData checkData, bool insert = true, bool allowDuplicatesInDiagrams = false)
        {
            // Returning here also skips the periodical buckets and the win and showdown counters.
            if (checkData.HitCaseOpp.Opp == false)
                return this;

            if (checkData.HitCaseOpp.Case == true)
            {
                this.AmountWon += (float)checkData.AmountWon;
            }

            // Without a hit action, the profit, diagram, board, next-action, bet-sizing and
            // vs-hero parts are all skipped. The periodical, win/showdown and case/opportunity
            // counts below still run.
            if (checkData.HitedAction != null)
            {
                if (checkData.HitCaseOpp.Case == true)
                {
                    ActionProfit += (float)checkData.ActionProfit;

                    // Folds add to the profit sum but stay out of the average and the deviation.
                    if (checkData.HitedAction.Type != ActionTypes.Fold)
                    {
                        // Cases still holds the count before this hand, because IncrementCase runs
                        // last. With no earlier case, the fresh sum seeds the average and the
                        // deviation starts at zero.
                        if (Cases == 0)
                        {
                            ActionProfitAverage = ActionProfit;
                            ActionProfitDispersion = 0.0f;
                        }
                        else
                            ActionProfitDispersion = CountNewDispersion(ActionProfitDispersion, Cases, checkData.ActionProfit, ActionProfitAverage, out ActionProfitAverage);
                    }
                }

                // The preflop diagram takes only hands whose cards are known and whose hit action
                // is not a fold.
                if (checkData.IsPreflopFilter == true && checkData.PlayerInHand.IsCardsKnown == true && checkData.HitedActionType != ActionTypes.Fold)
                {
                    // True when the hero's last action in the filter differs from the hit action.
                    // Together with BuildSecondDiagram, this lets a hand that is not a case still
                    // enter the diagram.
                    bool isOtherHerosAction = checkData.LastHerosActionTypeInFilter.HasValue && checkData.LastHerosActionTypeInFilter != checkData.HitedActionType;

                    if (checkData.HitCaseOpp.Case == true || (isOtherHerosAction && checkData.Filter.BuildSecondDiagram))
                    {
                        // Keeps sizing ids that are cases or whose option is a fold or a call.
                        // Postflop, only cases are kept.
                        var preflopBetSizings = checkData.BetSizingData.Where(x => x.Case == true || x.BetSizingOption.ActionType == ActionTypes.Fold || x.BetSizingOption.ActionType == ActionTypes.Call).Select(x => x.Id);

                        // Adds the hand with its raise flag, a sizing id, its profit, and whether
                        // the villain's next action was a raise or a bet.
                        Action<Int32> addPreflopHand = (int betSizingId) =>
                           {
                               this.GetPreflopDiagramData().AddHand(checkData.PlayerInHand.PocketCards, checkData.Hand.IdInDatabase, insert, checkData.IsVsHero, ZenreVex.Common.DateExtensions.ToDateHash(checkData.Hand.DatePlayed),
                                          checkData.HitedActionType == ActionTypes.Raise, betSizingId, checkData.ActionProfit,
                                          checkData.NextVillainsActionType == ActionTypes.Raise || checkData.NextVillainsActionType == ActionTypes.Bet,
                                          allowDuplicatesInDiagrams);
                           };

                        // With no matching sizing, the hand is added once under id 0. Otherwise it
                        // is added once per id, so one hand can appear under several sizings.
                        if (!preflopBetSizings.Any())
                            addPreflopHand(0);
                        else
                            foreach (var betSizingId in preflopBetSizings)
                            {
                                addPreflopHand(betSizingId);
                            }
                    }
                }

                // Runs even for fold hits. The raise stat counts only when a raise was possible or
                // made; the call stat counts on every preflop hit.
                if (checkData.IsPreflopFilter == true)
                {
                    if (checkData.HitedAction.IsRaisePossible == true || checkData.HitedAction.Type == ActionTypes.Raise)
                        GetPreflopDiagramData().IncrementRaiseStat(checkData.HitedAction.Type == ActionTypes.Raise, true);

                    GetPreflopDiagramData().IncrementCallStat(checkData.HitedAction.Type == ActionTypes.Call, true);
                }

                // Postflop hands go into the diagram only when hit groups exist and Hit is set.
                if (checkData.IsPreflopFilter == false && checkData.HitedGroups != null && checkData.HitCaseOpp.Hit == true)
                {
                    var betSizigns = checkData.BetSizingData.Where(x => x.Case == true).Select(x => x.Id);

                    Action<Int32> incrementDiagramData = (int id) =>
                       {
                           this.GetPostflopDiagramData().AddHand(checkData.Hand.IdInDatabase, checkData.HitedGroups, insert, checkData.IsVsHero, checkData.HitedBoardGroups, ZenreVex.Common.DateExtensions.ToDateHash(checkData.Hand.DatePlayed), id, checkData.ActionProfit,
                                      checkData.NextVillainsActionType == ActionTypes.Raise || checkData.NextVillainsActionType == ActionTypes.Bet,
                                      allowDuplicatesInDiagrams);
                       };

                    if (!betSizigns.Any())
                        incrementDiagramData(0);
                    else
                        foreach (var id in betSizigns)
                        {
                            incrementDiagramData(id);
                        }
                }

                // Each hit board group gets its own entry, created with that id when missing.
                var boardGroupIds = checkData.HitedBoardGroups;
                if (boardGroupIds != null)
                {
                    foreach (var hitedBoardGroup in boardGroupIds)
                    {
                        var boardStatData = GetBoardStatDatas().GetOrCreate(x => x.BoardGroupId == hitedBoardGroup, hitedBoardGroup);

                        boardStatData.Cases += checkData.HitCaseOpp.Case ? (UInt16)1 : (UInt16)0;
                        boardStatData.Opportunites += checkData.HitCaseOpp.Opp ? (UInt16)1 : (UInt16)0;

                        var nextActionData = boardStatData.GetNextHerosActionsStatData();

                        if (checkData.HitCaseOpp.Case == true)
                            boardStatData.ActionProfit += checkData.ActionProfit;

                        // The hero's next action is counted as taken. Its analog types count only
                        // as opportunities, and an analog raise only when a raise was possible.
                        if (checkData.NextHerosActionType.HasValue && checkData.HitCaseOpp.Case == true)
                        {
                            nextActionData.Increment(checkData.NextHerosActionType.Value, true, true);
                            checkData.NextHerosActionType.Value.GetAnalogActionTypes().ForEach((x) =>
                            {
                                if (x != ActionTypes.Raise || checkData.NextHerosAction.IsRaisePossible)
                                    nextActionData.Increment(x, false, true);
                            });
                        }
                    }
                }

                // In the next-action set, the first argument is true for the hero's reactions and
                // false for the villain's.
                if (checkData.HitCaseOpp.Case == true && checkData.HitedActionType != ActionTypes.Fold)
                {
                    var nextActionData = GetNextActionStatDatas();
                    if (checkData.NextHerosActionType.HasValue)
                    {
                        nextActionData.Increment(true, checkData.NextHerosActionType.Value, true, true);
                        checkData.NextHerosActionType.Value.GetAnalogActionTypes().ForEach((x) =>
                        {
                            if (x != ActionTypes.Raise || checkData.NextHerosAction.IsRaisePossible)
                                nextActionData.Increment(true, x, false, true);
                        });
                    }

                    if (checkData.NextVillainsActionType.HasValue)
                    {
                        // When the hero bet or raised and the villain then checked or bet, the
                        // villain is recorded as Fold taken, with Call and Raise as opportunities
                        // only, instead of the actual action.
                        if ((checkData.HitedAction.Type == ActionTypes.Raise || checkData.HitedAction.Type == ActionTypes.Bet) &&
                            (checkData.NextVillainsActionType == ActionTypes.Check || checkData.NextVillainsActionType == ActionTypes.Bet))
                        {
                            nextActionData.Increment(false, ActionTypes.Fold, true, true);
                            nextActionData.Increment(false, ActionTypes.Call, false, true);
                            nextActionData.Increment(false, ActionTypes.Raise, false, true);
                        }
                        else
                        {
                            nextActionData.Increment(false, checkData.NextVillainsActionType.Value, true, true);
                            checkData.NextVillainsActionType.Value.GetAnalogActionTypes().ForEach((x) =>
                            {
                                if (x != ActionTypes.Raise || checkData.NextVillainsAction.IsRaisePossible)
                                    nextActionData.Increment(false, x, false, true);
                            });
                        }
                    }
                    else
                    {
                        // With no villain action at all, the same Fold record is written, unless
                        // the hit was a near-all-in call.
                        if (checkData.HitedAction.Type != ActionTypes.Call || checkData.HitedAction.IsAlmostAllin == false)
                        {
                            nextActionData.Increment(false, ActionTypes.Fold, true, true);
                            nextActionData.Increment(false, ActionTypes.Call, false, true);
                            nextActionData.Increment(false, ActionTypes.Raise, false, true);
                        }
                    }
                }

                // Every bet sizing entry is counted, whether it is a case or only an opportunity.
                if (checkData.BetSizingData.Count > 0)
                {
                    foreach (var x in checkData.BetSizingData)
                    {
                        GetOrCreateBetSizingDataSet().Increment(x.Id, x.Case, x.Opp, checkData.HitedActionType, checkData.NextHerosAction, checkData.ActionProfit);
                    }
                }

                if (checkData.IsVsHero)
                    IncrementVsHeroStat(checkData.HitCaseOpp.Case, checkData.HitCaseOpp.Opp);
            }

            // A value of zero or less turns off the dated buckets.
            if (checkData.DaysToKeepExtraStat > 0)
                IncrementPeriodicalStat(checkData.Hand.DatePlayed, checkData.DaysToKeepExtraStat, checkData.HitCaseOpp.Case, checkData.HitCaseOpp.Opp);

            // Win and showdown counters count case hands only; WonAtSd later divides by WentToSd
            // and WonHand by Cases.
            if (checkData.HitCaseOpp.Case == true)
            {
                WonHandCases += checkData.PlayerInHand.IsWinner ? (UInt16)1 : (UInt16)0;
                WentToSdCases += checkData.PlayerInHand.WentToSd ? (UInt16)1 : (UInt16)0;
                WonHandAtSdCases += checkData.PlayerInHand.IsWinner && checkData.PlayerInHand.WentToSd ? (UInt16)1 : (UInt16)0;
            }

            // Kept last so that the profit statistics above read the count from before this hand.
            IncrementCase(checkData.HitCaseOpp.Case, checkData.HitCaseOpp.Opp);

            return this;
        }

        /// <summary>
        /// Updates the mean and population deviation by one value. Example: n=1, avg 10, dev 0,
        /// value 20 gives mean 15, diff 5, and sqrt((1*(0+25)+25)/2) = 5.
        /// </summary>
        private static float CountNewDispersion(double dispersion, int oldCount, double value, double oldAverage, out float newAverage)
        {
            newAverage = (float)((1.0 / (oldCount + 1.0)) * (oldAverage * oldCount + value));
            double diffNew = newAverage - oldAverage;

            return (float)Math.Sqrt((1.0 / (oldCount + 1.0)) * (oldCount * (dispersion * dispersion + diffNew * diffNew) + Math.Pow(value - newAverage, 2)));
        }

        /// <summary>
        /// Pools two groups' means and deviations around the combined mean aver. Example: (1, avg
        /// 10, dev 0) and (1, avg 20, dev 0) with aver 15 give sqrt((100+400-900+450)/2) = 5. A
        /// zero total count would divide by zero, which the caller's guard prevents.
        /// </summary>
        private static float CountNewDispersion(double disp1, double aver1, int count1, double disp2, double aver2, int count2, double aver)
        {
            return (float)Math.Sqrt((1.0 / (count1 + count2)) * (Math.Pow(disp1, 2) * count1 + Math.Pow(aver1, 2) * count1
                + Math.Pow(disp2, 2) * count2 + Math.Pow(aver2, 2) * count2 - 2 * aver * (count1 * aver1 + count2 * aver2) + (count1 + count2) * Math.Pow(aver, 2)));
        }

        /// <summary>
        /// Hands older than daysToKeep, measured from DateTime.Now, are skipped. A hand lands in
        /// the first bucket whose range holds its day hash; otherwise a new bucket starts on that
        /// day, spanning 2 days when daysToKeep is at most 7 and 5 days otherwise.
        /// </summary>
        private void IncrementPeriodicalStat(DateTime dateTime, Int32 daysToKeep, bool c, bool o)
        {
            if ((DateTime.Now - dateTime).TotalDays > daysToKeep)
                return;

            UInt16 dateTimeMask = dateTime.ToDateHash();

            var statDataPer = QueryStatDataByPeriod(dateTimeMask);
            if (statDataPer != null)
            {
                statDataPer.Cases += (UInt16)(c ? 1 : 0);
                statDataPer.Opps += (UInt16)(o ? 1 : 0);
            }
            else
            {
                GetStatDatasByPeriod().Add(new StatDataPeriodical()
                {
                    Cases = (UInt16)(c ? 1 : 0),
                    Opps = (UInt16)(o ? 1 : 0),
                    StartDate = dateTimeMask,
                    EndDate = dateTimeMask.IncrementDays((UInt16)(daysToKeep <= 7 ? 2 : 5))
                });

                // Expired buckets are pruned only when a new bucket is created.
                RemoveExpiredPeriodicalStats(daysToKeep);
            }
        }

        private void RemoveExpiredPeriodicalStats(Int32 daysToKeep)
        {
            DateTime now = DateTime.Now;
            // Drops buckets whose end date is more than daysToKeep days before now.
            GetStatDatasByPeriod().RemoveAll(x => (now - x.EndDate.ToDateTime()).TotalDays > daysToKeep);
        }

        private StatDataPeriodical QueryStatDataByPeriod(Int32 datePlayedMask)
        {
            return GetStatDatasByPeriod().FirstOrDefault(x => datePlayedMask.IsInRange(x.StartDate, x.EndDate));
        }

        /// <summary>
        /// Stops before the opportunity count would reach Int16.MaxValue (32767), so the cast
        /// UInt16 counters stay in that range.
        /// </summary>
        private void IncrementBoardGroupStat(Byte boardGroupId, Int32 cases, Int32 opportunities)
        {
            var boardStatData = GetBoardStatDatas().GetOrCreate(x => x.BoardGroupId == boardGroupId, boardGroupId);

            if (boardStatData.Opportunites + opportunities >= Int16.MaxValue)
                return;

            boardStatData.Cases += (UInt16)cases;
            boardStatData.Opportunites += (UInt16)opportunities;
        }

        private void IncrementCase(Boolean c, Boolean o)
        {
            Cases += c ? 1 : 0;
            Opportunities += o ? 1 : 0;
        }

        private void IncrementVsHeroStat(Boolean c, Boolean o)
        {
            VsHeroCases += (UInt16)(c ? 1 : 0);
            VsHeroOpps += (UInt16)(o ? 1 : 0);
        }

        public bool IsEmpty()
        {
            // A stat with cases but zero opportunities, or the reverse, is not empty.
            return (Cases == 0 && Opportunities == 0);
        }

        /// <summary>
        /// Empty only when every diagram that exists reports itself empty; a missing diagram counts
        /// as empty.
        /// </summary>
        public bool IsDiagramDataEmpty()
        {
            if (PreflopDiagramData != null)
                if (PreflopDiagramData.IsEmpty() == false)
                    return false;
            if (PostflopDiagramData != null)
                return PostflopDiagramData.IsEmpty();

            return true;
        }

        public IEnumerable<Int32> GetUngroupedHands()
        {
            return new List<Int32>();
        }

        /// <summary>
        /// Creates the diagram on first use, so a reader that only wants to inspect should use the
        /// field to avoid adding one.
        /// </summary>
        public PreflopDiagramDataMemoryLight GetPreflopDiagramData()
        {
            if (PreflopDiagramData == null)
                PreflopDiagramData = new PreflopDiagramDataMemoryLight();

            return PreflopDiagramData;
        }

        public PostflopDiagramDataMemoryLight GetPostflopDiagramData()
        {
            if (PostflopDiagramData == null)
                PostflopDiagramData = new PostflopDiagramDataMemoryLight();

            return PostflopDiagramData;
        }

        /// <summary>
        /// Percentage as a double, for example 3 cases of 12 opportunities gives 25.0. The cast
        /// forces floating division, and the result is null when there are no opportunities.
        /// </summary>
        public Double? StatValueDouble()
        {
            if (Opportunities > 0)
                return (Cases / (Double)Opportunities) * 100;

            return null;
        }

        public StatValue StatValue
        {
			get
			{
				return StatValueHelper.GetStatValue(Cases, Opportunities);
			}
        }

        /// <summary>
        /// Won hands are measured against Cases, not Opportunities.
        /// </summary>
        public StatValue WonHandStatValue
        {
			get
			{
				return StatValueHelper.GetStatValue(WonHandCases, Cases);
			}
        }

        public StatValue WentToSdStatValue
        {
			get
			{
				return StatValueHelper.GetStatValue(WentToSdCases, Cases);
			}
        }

        /// <summary>
        /// Showdown wins are measured against showdowns reached, not against all cases.
        /// </summary>
        public StatValue WonAtSdStatValue
        {
			get
			{
				return StatValueHelper.GetStatValue(WonHandAtSdCases, WentToSdCases);
			}
        }

        public StatValue VsHeroStatValue
        {
			get
			{
				return StatValueHelper.GetStatValue(VsHeroCases, VsHeroOpps);
			}
        }

		public Int32 AvailableHandsCount()
		{
			return 0;
		}

        public List<StatDataPeriodical> GetStatDatasByPeriod()
		{
			if (StatDatasByPreriod == null)
				StatDatasByPreriod = new List<StatDataPeriodical>();

			return StatDatasByPreriod;
		}

        public List<BoardGroupStatData> GetBoardStatDatas()
        {
            if (BoardStatDatas == null)
                BoardStatDatas = new List<BoardGroupStatData>();

            return BoardStatDatas;
        }

		public NextActionStatDataSet GetNextActionStatDatas()
		{
			if (NextActionsStatDatas == null)
				NextActionsStatDatas = new NextActionStatDataSet();

			return NextActionsStatDatas;
		}

		/// <summary>
		/// Totals over the dated buckets, returned by GetPeriodicalStat.
		/// </summary>
		public struct StatDatePreiodicalResult
		{
			public Int32 Days;
			public Int32 Cases;
			public Int32 Opps;
			public UInt16 LatestDateMask;
		}

		/// <summary>
		/// Sums cases and opportunities, adds each bucket's span in whole days, and keeps the
		/// smallest StartDate, with 0 read as unset. Returns an all-zero result when there are no
		/// buckets.
		/// </summary>
		public StatDatePreiodicalResult GetPeriodicalStatData()
		{
			StatDatePreiodicalResult result = new StatDatePreiodicalResult();

			if (StatDatasByPreriod == null)
				return result;

			result = new StatDatePreiodicalResult();

			foreach (var xx in StatDatasByPreriod)
			{
				result.Cases += xx.Cases;
				result.Opps += xx.Opps;

				result.Days += (Int32)(xx.EndDate.ToDateTime() - xx.StartDate.ToDateTime()).TotalDays;

				if (result.LatestDateMask > xx.StartDate || result.LatestDateMask == 0)
					result.LatestDateMask = xx.StartDate;
			}

			return result;
		}

        /// <summary>
        /// Unlike GetBoardStatDatas, this creates nothing; it returns null when there is no list or
        /// no matching group.
        /// </summary>
        public BoardGroupStatData GetBoardGroupStatData(int boardGroupId)
        {
            if (BoardStatDatas == null)
                return null;

			return BoardStatDatas.FirstOrDefault(x => x.BoardGroupId == boardGroupId);
        }

        public BetSizingDataSet GetOrCreateBetSizingDataSet()
        {
            if (this.BetSizingDataSet == null)
                this.BetSizingDataSet = new BetSizingDataSet();

            return this.BetSizingDataSet;
        }

        /// <summary>
        /// Returns a proxy only when postflop data exists and the filter names at least one group,
        /// else null. The proxy is linked back to this StatData.
        /// </summary>
        public PostflopDiagramDataProxy GetPostlopDiagramDataProxy(Filter filter, Func<PostflopCellHandData, bool> handFilter = null, bool toSort = true, bool excludeIfFacedRaiseOrBet = false)
        {
            if (PostflopDiagramData != null && filter.GetPostflopGroupsIds().Count > 0)
            {
                var dataProxy = PostflopDiagramData.GetDataForGroups(filter.GetPostflopGroupsIds(), handFilter, toSort, excludeIfFacedRaiseOrBet);
                dataProxy.StatData = this;
                return dataProxy;
            }

            return null;
        }
	}
}
