/*
 * Exposes the Rooms values other than Unrecognized and caches their count. It maps string
 * abbreviations to rooms through a dictionary built on first use from ToAbbreviation of every
 * Rooms value. It also orders rooms so that High priority ones come first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Poker
{
	public static class RoomsHelper
	{
		public static IEnumerable<Rooms> AllRooms => EnumHelper.GetValues<Rooms>().NotEqual(Rooms.Unrecognized);

		private static int? roomsCount;

		public static int RoomsCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Counts once and stores the result; later reads return the cached number.
				return (int)(roomsCount ?? (roomsCount = AllRooms.Count()));
			}
		}
		public static List<Rooms> AllSupportedRooms = EnumHelper.GetValues<Rooms>().Where((x) => x != Rooms.Unrecognized).ToList();

		private static Dictionary<string, Rooms> roomFromAbbreviationMap;

		/// <summary>
		/// Includes Unrecognized; ToDictionary throws if two rooms share an abbreviation.
		/// </summary>
		private static Dictionary<string, Rooms> getRoomFromAbbreviationMap => (roomFromAbbreviationMap ?? (roomFromAbbreviationMap = EnumHelper.GetValues<Rooms>().ToDictionary(x => x.ToAbbreviation(), x => x)));

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Rooms RoomFromAbbreviation(this string abbreviation)
		{
			Rooms room;
			var found = getRoomFromAbbreviationMap.TryGetValue(abbreviation, out room);
			// Unknown abbreviations throw rather than returning Unrecognized; IsRoomAbbreviation
			// tests without throwing.
			if (!found) throw new System.InvalidOperationException(string.Format("Room with abbreviation {0} not found", abbreviation));
			return room;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsRoomAbbreviation(this string abbreviation)
		{
			if (abbreviation == null) return false;
			return getRoomFromAbbreviationMap.ContainsKey(abbreviation);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<Rooms> RoomsSortedByPriority()
		{
			var highPriorityRooms = new List<Rooms>();
			foreach (var r in EnumHelper.GetValues<Rooms>().Where((x) => x.Priority() == RoomsPriority.High))
			{
				highPriorityRooms.Add(r);
			}
			var lowPriorityRooms = new List<Rooms>();
			foreach (var r in EnumHelper.GetValues<Rooms>().Where((x) => x.Priority() == RoomsPriority.Low))
			{
				lowPriorityRooms.Add(r);
			}
			lowPriorityRooms.SortBy((x) => x.FullName());
			// High rooms keep enum order and low rooms are ordered by FullName; Union also drops
			// any repeat, and rooms of any other priority are left out.
			return highPriorityRooms.Union(lowPriorityRooms);
		}
	}
}
