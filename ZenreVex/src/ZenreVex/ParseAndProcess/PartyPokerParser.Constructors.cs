namespace ZenreVex.ParseAndProcess
{
	public partial class PartyPokerParser
	{
		/// <summary>
		/// isDynamic: the hand history is read from the table while the hand is played, so it may have no winner yet.
		/// </summary>
		public PartyPokerParser(bool isDynamic)
		{
			// When true, Parse accepts a history that has no winning stroke yet.
			IsDynamic = isDynamic;
		}
	}
}
