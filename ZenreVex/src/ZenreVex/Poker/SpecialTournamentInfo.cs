namespace ZenreVex.Poker
{
	/// <summary>
	/// Special tournament info
	/// </summary>
	public class SpecialTournamentInfo
	{
		/// <summary>
		/// Tournament name
		/// </summary>
		public string Name;

		/// <summary>
		/// Buy in
		/// </summary>
		public double BuyIn;


		/// <summary>
		/// Rake
		/// </summary>
		public double Rake;


		/// <summary>
		/// Currency
		/// </summary>
		public Currencies Currency;


		/// <summary>
		/// Is is MTT?
		/// </summary>
		public bool IsMtt;

		/// <summary>
		/// IsMtt is not set here. It stays false unless the caller assigns it.
		/// </summary>
		public SpecialTournamentInfo(string name, double buyIn, double rake, Currencies currency)
		{
			Name = name;
			BuyIn = buyIn;
			Rake = rake;
			Currency = currency;
		}
	}
}
