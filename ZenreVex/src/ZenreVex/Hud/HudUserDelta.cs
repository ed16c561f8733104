/*
 * Holds a user-set offset for one HUD element at one seat of one kind of table, and matches it
 * against a lookup key. HudDeltaParams is that key, and Hits decides whether a stored delta
 * applies to it.
 */
using System;
using System.Windows;

using ZenreVex.Poker;

namespace ZenreVex.Hud
{
	/// <summary>
	/// User defined delta for hud inside the table. Work for some uniq item inside certain table.
	/// </summary>
	[Serializable]
	public class HudUserDelta
	{
		public Rooms Room;
		public GameType GameType;
		public int TableSize;
		public int SeatNmb;

		public Point Delta;
		public Guid ElementGuid;
		public bool IsReplayer;
		public bool IsShownCards;
		
		public bool Hits(HudDeltaParams pars)
		{
			if (Room != pars.Room || (TableSize != pars.TableSize || !GameType.Equals(pars.GameType)) || SeatNmb != pars.SeatNmb || !ElementGuid.Equals(pars.ElementGuid))
				return false;

			// When the HUD is synchronized with the real game, a stored replayer delta never
			// matches, and a real-game delta matches both replayer and real-game lookups.
			// Otherwise the replayer flags must be equal.
			if (Config.ConfigReplayer.I.SynscronizeHUDWithRealGame)
			{
				if (IsReplayer)
					return false;
			}
			else
			{
				if (IsReplayer != pars.IsReplayer)
					return false;
			}
			
			return IsShownCards == pars.IsShownCards;
		}

	}

	public struct HudDeltaParams
	{
		public Rooms Room;
		public int TableSize;
		public GameType GameType;
		public int SeatNmb;
		public Guid ElementGuid;
		public bool IsReplayer;
		public bool IsShownCards;
		
		public HudDeltaParams(Rooms room, int tableSize, GameType gameType, int seatNmb, Guid elementGuid, bool isReplayer, bool isShownCards = false)
		{
			Room = room;
			TableSize = tableSize;
			GameType = gameType;
			SeatNmb = seatNmb;
			ElementGuid = elementGuid;
			IsReplayer = isReplayer;
			IsShownCards = isShownCards;
		}

		/// <summary>
		/// Compares the same fields as Hits, without the IsReplayer check and without the
		/// synchronization setting.
		/// </summary>
		public bool EqualsIgnoringIsReplayer(HudDeltaParams other)
		{
			return Room == other.Room && TableSize == other.TableSize && GameType == other.GameType && SeatNmb == other.SeatNmb && ElementGuid == other.ElementGuid && IsShownCards == other.IsShownCards;
		}
	}
}
