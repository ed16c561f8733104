using ZenreVex.Poker;

namespace ZenreVex
{
	/// <summary>
	/// Result of PairEvaluate: whether the hero's cards make a pair with the board, which one, and the kicker's place
	/// among the kickers still possible (1 is the best)
	/// </summary>
	public class PairEvalRes
	{
		public bool IsPair;
		public PairTypes PairType;
		public int KickerIndex;
	}

	/// <summary>
	/// The evaluator side of PairEvalRes: GetPairType gives whether the hero has a pair, its type
	/// and kicker place.
	/// </summary>
	public interface IPairEvaluate
	{
		PairEvalRes GetPairType();
	}
}
