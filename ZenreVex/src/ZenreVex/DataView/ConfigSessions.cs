using System.Data;
using Common;
using ZenreVex.Poker;
using Npgsql;
using ProtoBuf;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public class ConfigSessions
		: SingleFileObject<ConfigSessions>
	{
		private static ConfigSessions _instance;

		/// <summary>
		/// The ProtoMember numbers identify fields in saved data, so changing one stops existing
		/// values from loading.
		/// </summary>
		[ProtoMember(1)]
		public double LeftPanelWidth;
		[ProtoMember(2)]
		public NicknameRoom? LastSelectedPlayer;
		[ProtoMember(3)]
		public int LastSelectedAliasId;
		[ProtoMember(4)]
		public ReportDateRange DateRange;
		[ProtoMember(5)]
		public bool IsTourniesSessionsSelected;

		public static ConfigSessions I
		{
			get { return _instance ?? (_instance = new ConfigSessions().Load()); }
		}
	}
}
