using ZenreVex.Common;

namespace ZenreVex.Model
{
	public partial class StreetDetails
	{
		/// <summary>No condition on the street: 2 to 10 players at its start, a pot of any size.</summary>
		public StreetDetails()
		{
			// Both bounds are inclusive of the limits the street accepts by default.
			InitialPlayersCountRange = new Range(2, 10);
			InitialPotRange = Range.ZeroToInf;
		}
	}
}
