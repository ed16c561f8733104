using ZenreVex.Poker;

namespace ZenreVex
{
	/// <summary>
	/// Result of HightCardEvaluate: whether the hero holds only a high card, the highest of his cards, and his overcards to the board
	/// </summary>
	public class HighCardEvalRes
	{
		public bool IsHighCard;
		public Card HighCard;
		public bool TwoOvercards;
		public bool OneOvercards;
		public bool NoOvercards;
	}

	/// <summary>
	/// Produces a HighCardEvalRes, whose overcard flags HandValueEvaluator reads only for air.
	/// </summary>
	public interface IHightCardEvaluate
	{
		HighCardEvalRes Evaluate();
	}
}
