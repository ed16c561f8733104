using System.Linq;

namespace ZenreVex.Poker.Entities
{
	public partial class PreflopRangeHoldem
	{
		/// <summary>An empty range (as protobuf reads one).</summary>
		public PreflopRangeHoldem()
		{
		}

		/// <summary>The range of the 169 preflop hands marked in the array, kept as their numbers.</summary>
		public PreflopRangeHoldem(bool[] range)
		{
			// This throws unless range has 169 entries. The caller's array becomes Range as it is,
			// without a copy.
			PreflopHandNumbers = ToHandNumbers(range).ToList();
			Range = range;
		}
	}
}
