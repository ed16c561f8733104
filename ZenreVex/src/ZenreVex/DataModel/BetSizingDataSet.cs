/*
 * Keeps per-bet-sizing-option counts of cases and opportunities, case profit and the hero's
 * next-action stats, one CasesOppsNextData entry per byte Id. Increment is the write path and
 * creates an entry on demand through GetOrCreateCaseOppNextData; the getters look entries up by Id
 * with a linear scan. AddData merges another set into this one by Id, and Clone reuses it on an
 * empty set.
 */
using System.Linq;
using Common;
using ZenreVex.DataView;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.DataModel
{
	/// <summary>
	/// Data set for bet sizing action statistic
	/// </summary>
	[ProtoContract]
	public class BetSizingDataSet : ICloneable<BetSizingDataSet>
	{
		/// <summary>
		/// Datas - doesn't contains CaseOpps == new CaseOpps(0, 0) 
		/// </summary>
		[ProtoMember(1)]
		public CasesOppsNextData[] Datas;
		
		/// <summary>
		/// Incoming entries are cloned, never shared. An Id already present is merged into the
		/// existing entry, and an unknown Id is appended, so Ids stay unique.
		/// </summary>
		public BetSizingDataSet AddData(BetSizingDataSet data)
		{
			if (data.Datas != null)
			{
				if (Datas == null)
				{
					this.Datas = data.Datas.Select(x => x.Clone()).ToArray();
				}
				else
				{
					foreach (CasesOppsNextData otherCasesOppsNextData in data.Datas)
					{
						var caseOppsData = Datas.FirstOrDefault(x => x.Id == otherCasesOppsNextData.Id);
						if (caseOppsData == null)
						{
							// Each append allocates a new array one slot longer, so adding n new
							// Ids costs n copies.
							checkAndResizeArray(this.Datas.Length + 1);
							Datas[Datas.Length - 1] = otherCasesOppsNextData.Clone();
						}
						else
						{
							caseOppsData.AddData(otherCasesOppsNextData);
						}
					}
				}
			}

			return this;
		}
		
		public CasesOppsNextData GetOrCreateCaseOppNextData(int id)
		{
			// Ids must fit in 0..63; larger values throw before the byte cast.
			if (id > 63)
				throw new System.ArgumentException("bet sizing id can't be > 63");
			if (this.Datas == null)
			{
				this.Datas = new CasesOppsNextData[1];
				Datas[0] = new CasesOppsNextData
				{
					Id = (byte)id
				};
				return Datas[0];
			}
			else
			{
				CasesOppsNextData caseOppsData = this.Datas.FirstOrDefault(x => x.Id == id);
				if (caseOppsData == null)
				{
					checkAndResizeArray(Datas.Length + 1);
					caseOppsData = new CasesOppsNextData
					{
						Id = (byte)id
					};
					Datas[Datas.Length - 1] = caseOppsData;
				}

				return caseOppsData;
			}
		}
		
		public CasesOpps GetCaseOpp(int id)
		{
			if (Datas != null)
			{
				var caseOppsData = Datas.FirstOrDefault(x => x.Id == id);
				if (caseOppsData != null)
					return caseOppsData.CaseOpps;
			}

			// An absent Id gives the default CasesOpps instead of null.
			return default(CasesOpps);
		}
		
		public void Increment(int id, bool hitCase, bool hitOpp, Poker.ActionTypes hitedActionType,
		                      ParseAndProcess.ActionInHand nextHerosAction, double actionProfit)
		{
			// An entry is created only on an opportunity, so Opps becomes at least 1 and no zero
			// entry is stored.
			if (hitOpp)
			{
				CasesOppsNextData caseOppsNextData = GetOrCreateCaseOppNextData(id);
				caseOppsNextData.CaseOpps.Cases += hitCase ? 1 : 0;
				caseOppsNextData.CaseOpps.Opps += 1;
				if (hitCase)
					caseOppsNextData.ActionProfit += actionProfit;

				if (hitCase)
				{
					// Next-street data is recorded only on a case with a non-default action type
					// and a known next action. The actual type counts as a case and an
					// opportunity, and its analog types count as opportunities only.
					if (hitedActionType != default(Poker.ActionTypes))
					{
						if (nextHerosAction != null)
						{
							caseOppsNextData.GetOrCreateNextAction().Increment(nextHerosAction.Type, true, true);
							
							foreach (var actionType in nextHerosAction.Type.GetAnalogActionTypes())
							{
								// Raise is not counted as an opportunity when a raise was not
								// possible.
								if(actionType == Poker.ActionTypes.Raise && !nextHerosAction.IsRaisePossible)
									continue;
								caseOppsNextData.GetOrCreateNextAction().Increment(actionType, false, true);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Copies the existing references into the longer array. The last slot stays null until the
		/// caller fills it.
		/// </summary>
		private void checkAndResizeArray(int resizeLength)
		{
			var newArray = new CasesOppsNextData[resizeLength];
			for (int i = 0; i < Datas.Length; i++)
			{
				newArray[i] = Datas[i];
			}

			this.Datas = newArray;
		}
	
		public NextHerosActionsStatData GetNexHerosAction(int id)
		{
			var caseOppsData = Datas?.FirstOrDefault(x => x.Id == id);
			if (caseOppsData != null)
				return caseOppsData.NextHerosAction;

			return null;
		}
		
		public StatValue GetStatValue(int betSizingOptionShortId)
		{
			var caseOpps = GetCaseOpp(betSizingOptionShortId);
			return StatValueHelper.GetStatValue(caseOpps.Cases,caseOpps.Opps);
		}
		
		public CasesOppsNextData GetCaseOppNextData(int shortBetSizingId)
		{
			return this.Datas?.FirstOrDefault(x => x.Id == shortBetSizingId);
		}
		
		public BetSizingDataSet Clone()
		{
			return new BetSizingDataSet().AddData(this);
		}
	}
}
