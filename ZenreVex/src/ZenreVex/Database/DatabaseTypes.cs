using System;

namespace ZenreVex.Database
{
	/// <summary>The kinds of database the program reads: its own (TELVAREL3, the older TELVAREL2) and the side trackers' (Holdem Manager 1 and 2, PokerTracker 4).</summary>
	[Flags]
	public enum DatabaseTypes
	{
		/// <summary>
		/// Flags, so values combine with |, e.g. HM2 | PT4 is 6.
		/// </summary>
		HM1 = 1,
		HM2 = 2,
		PT4 = 4,
		TELVAREL2 = 8,
		TELVAREL3 = 16
	}
}
