/*
 * Accumulates a player's report hands into two protobuf-serialized sorted sets, cash and tourney,
 * and every method here holds LockObject while changing them.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace ZenreVex.DataModel
{
	[ProtoContract]
	public partial class PlayerReportData
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlayerReportData Add(PlayerReportData reportData)
		{
			lock (this.LockObject)
			{
				// A null report is skipped, and the same instance is returned so calls can be
				// chained.
				if (reportData != null)
				{
					// UnionWith keeps one copy of entries that the set's ordering treats as equal,
					// so merging the same report twice adds nothing.
					this.CashDatas.UnionWith(reportData.CashDatas);
					this.TourneysDatas.UnionWith(reportData.TourneysDatas);
				}

				return this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlayerReportData AddCashData(List<ReportHandData> reportHandDatas)
		{
			lock (this.LockObject)
			{
				if (reportHandDatas != null)
				{
					this.CashDatas.UnionWith(reportHandDatas);
				}

				return this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlayerReportData AddTourneyData(List<ReportHandData> reportHandDatas)
		{
			lock (this.LockObject)
			{
				if (reportHandDatas != null)
				{
					this.TourneysDatas.UnionWith(reportHandDatas);
				}

				return this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Add(ReportHandData reportHandData)
		{
			lock (this.LockObject)
			{
				// The IsTourney flag alone decides which set receives the hand.
				if (reportHandData.IsTourney)
				{
					this.TourneysDatas.Add(reportHandData);
				}
				else
				{
					this.CashDatas.Add(reportHandData);
				}
			}
		}

		[ProtoMember(1)]
		public SortedSet<ReportHandData> CashDatas;

		[ProtoMember(2)]
		public SortedSet<ReportHandData> TourneysDatas;

		/// <summary>
		/// Each of the four methods locks this object before changing either set.
		/// </summary>
		public object LockObject;
	}
}
