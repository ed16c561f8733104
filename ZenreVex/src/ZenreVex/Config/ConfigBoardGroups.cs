namespace ZenreVex.Config
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using global::Common;
	using Common;
	using Model;
	using Newtonsoft.Json;

	using Poker;
	using ProtoBuf;

	[Serializable]
	[ProtoContract]
	[ViewModel(typeof(ConfigBoardGroupsViewModel))]
	[Config]
	public class ConfigBoardGroups : SingleFileObject<ConfigBoardGroups>
	{
		private static ConfigBoardGroups instance;

		public static ConfigBoardGroups I => instance ?? (instance = new ConfigBoardGroups().Load());

		[ProtoMember(1)]
		public List<int> FlopGroups = new List<int>();

		[ProtoMember(2)]
		public List<int> TurnGroups = new List<int>();

		[ProtoMember(3)]
		public List<int> RiverGroups = new List<int>();

		public IEnumerable<int> GetAllBoardGroupsIds()
		{
			// Union yields each id once, in first-seen order, so an id listed for several streets
			// appears a single time.
			return this.FlopGroups.Union(this.TurnGroups).Union(this.RiverGroups);
		}
	}
}
