/*
 * Serializable per-period counters of cases and opportunities over a start and end date, plus
 * plain holders for a computed stat value and per-player flags. Clone copies the dates, then
 * brings the counts across through AddData.
 */
using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ProtoBuf;

namespace ZenreVex.DataModel
{
	[ProtoContract]
	public class StatDataPeriodical : ICloneable<StatDataPeriodical>
	{
		[ProtoMember(1)]
		public ushort StartDate = 0;
		[ProtoMember(2)]
		public ushort EndDate = 0;
		
		[ProtoMember(3)]
		public ushort Cases = 0;
		[ProtoMember(4)]
		public ushort Opps = 0;
		
		/// <summary>
		/// Adds the other record's counts into this one and returns this, so calls can chain; for
		/// example, Cases 3 plus 2 gives 5.
		/// </summary>
		public StatDataPeriodical AddData(StatDataPeriodical data)
		{
			Cases += data.Cases;
			Opps += data.Opps;
			return this;
		}

		public StatDataPeriodical Clone()
		{
			// Counts start at zero, so adding this record copies them.
			return new StatDataPeriodical { StartDate = StartDate, EndDate = EndDate }.AddData(this);
		}
	}

	public class StatValue
	{
		public string ValueString = "";
		public double? Value = 0;

		public int Cases = 0;
		public int Opps = 0;
	}

	public class DataModelModule
	{
		public void Initialize()
		{
		}
	}

	public class PlayerBaseStatsData
	{
		public string Nickname;
		
		public bool DidVpip = false;
		public bool DidPfr = false;
		public bool VpipOpp = false;
		
		public bool DidLimp = false;
		public bool LimpOpp = false;
	}
}
