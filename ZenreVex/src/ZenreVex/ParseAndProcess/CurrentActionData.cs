namespace ZenreVex.ParseAndProcess {
	/// <summary>
	/// Fields start at zero and Player at null until assigned.
	/// </summary>
	public class CurrentActionData {
		public double BetAmount;
		public double InitialStacksizeOnStreet;
		public PlayerInHand Player;
		public double Stacksize;
		public double UncalledBet;
	}
}
