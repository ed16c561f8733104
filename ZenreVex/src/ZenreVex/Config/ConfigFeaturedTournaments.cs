/*
 * Holds a fixed list of featured tournaments for each poker room. The static constructor builds
 * three lookups from it once: name to a 1-based id, id back to name, and room to its list of
 * names. Ids come from list position, so inserting or reordering entries changes the ids of the
 * entries after that point.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
	public class ConfigFeaturedTournaments
	{
		public static List<FeaturedTournament> _featuredTournaments;
		private static readonly Dictionary<string, int> _uniqueNameIds;
		private static readonly Dictionary<int, string> _uniqueNames;
		private static readonly Dictionary<Rooms, List<string>> _namesByRoom;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ConfigFeaturedTournaments()
		{
			_featuredTournaments = new List<FeaturedTournament>
			{
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Spin & Go" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Sunday Million" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Big" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Hot" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Sunday Storm" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Super Tuesday" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Women's NLHE" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Bubble Rush" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Bounty Builder" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Splash" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Micro Madness" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "Jumbo Shrimp" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "WCOOP" },
				new FeaturedTournament { Room = Rooms.PokerStars, Name = "10K Payday" },
				new FeaturedTournament { Room = Rooms.PartyPoker, Name = "Sit & Go Hero" },
				new FeaturedTournament { Room = Rooms.PartyPoker, Name = "Double or Nothing" }
			};
			// The id is the list index plus one, so "Spin & Go" gets 1 and "Double or Nothing"
			// gets 16. Names must be unique, or ToDictionary throws and the type fails to
			// initialize.
			_uniqueNameIds = _featuredTournaments.ToDictionary(x => x.Name, x => _featuredTournaments.IndexOf(x) + 1);
			_uniqueNames = _uniqueNameIds.ToDictionary(x => x.Value, x => x.Key);
			_namesByRoom = new Dictionary<Rooms, List<string>>();
			foreach (FeaturedTournament current in _featuredTournaments)
			{
				global::Common.DictionaryExtensions.AddOrAddToList(_namesByRoom, current.Room, current.Name);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte GetUniqueNameId(string tournamentName)
		{
			// The id is narrowed to a byte, so the list must stay within byte range. A null name
			// gives 0, which is never a real id.
			return tournamentName != null ? (byte)_uniqueNameIds.GetValue<string, int>(tournamentName) : (byte)0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetUniqueName(int uniqueNameId)
		{
			return _uniqueNames.GetValue<int, string>(uniqueNameId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<string> FeaturedTournamentsNames(Rooms room)
		{
			// A room with no entry yields a fresh empty list. Otherwise the stored list itself is
			// returned, so a caller who changes it changes the lookup.
			return _namesByRoom.GetValue<Rooms, List<string>>(room) ?? new List<string>();
		}
	}
}
