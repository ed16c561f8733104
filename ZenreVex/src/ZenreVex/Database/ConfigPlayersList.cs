/*
 * Keeps the players list's cash and tournament filters, its expanded state and its
 * cash-or-tournament choice as one lazily loaded, file-backed instance.
 */
using Common;
using ProtoBuf;


namespace ZenreVex.Database
{
	[ProtoContract()]
	public class ConfigPlayersList : SingleFileObject<ConfigPlayersList>
	{
		private static ConfigPlayersList _instance;

		public static ConfigPlayersList I => _instance ?? (_instance = new ConfigPlayersList().Load());

	    [ProtoMember(1)] public PlayersCashFilter PlayersCashFilter;
	    [ProtoMember(2)] public PlayersTournametnsFilter PlayersTournamentsFilter;
	    /// <summary>
	    /// IsRequired makes a false value still get written rather than left out as a default.
	    /// </summary>
	    [ProtoMember(3, IsRequired = true)] public bool IsExpanded;
	    [ProtoMember(4)] public bool? IsCashSelected;

		/// <summary>Nothing saved yet: the filters let every player through.</summary>
		public ConfigPlayersList()
		{
			PlayersCashFilter = new PlayersCashFilter();
			PlayersTournamentsFilter = new PlayersTournametnsFilter();
		}
    }
}
