using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
	public partial class BetSizingOption
	{
		/// <summary>
		/// A postflop option, its amount to the pot, of any amount and any stack: the settings' default options name only
		/// what differs (a preflop stage, an amount to the previous action, the stack of calls and folds).
		/// </summary>
		public BetSizingOption()
		{
			HandStage = HandStage.Postflop;
			// Measured against the pot until SetInBB or SetToPrevAction clears this.
			ToPot = true;
			AmountRange = Range.ZeroToInf;
			StacksizeToXRange = Range.ZeroToInf;
		}
	}
}
