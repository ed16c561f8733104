namespace ZenreVex.Hud
{
	using System.Collections.Generic;
	using global::Common;
	using ZenreVex.Poker;
	using ZenreVex.ParseAndProcess;

	public partial class HandFromMessageManager
	{
		/// <summary>
		/// Builds the hands of one table from a side program's messages: the hero from the provider given, the table's
		/// game from its title (the title helper and verifier of the room), zoom tables from ZoomTablesProvider.
		/// </summary>
		public HandFromMessageManager(Rooms room, SideSoftware sideSoftware, IHeronameProvider heronameProvider, ITableTitleDataHelper titleDataHelper, IVerifyTableTitle verifyTableTitle)
		{
			Room = room;
			this.sideSoftware = sideSoftware;
			this.heronameProvider = heronameProvider;
			this.titleDataHelper = titleDataHelper;
			this.verifyTableTitle = verifyTableTitle;
			lockObj = new object();
			// Latest hand per game number. GetHand keeps at most one per table window.
			processedHands = new Dictionary<long, Hand>();
			// The street that the next action goes to. It starts at preflop and deals move it.
			gameNumberLastPlayedStreet = new Dictionary<long, Streets>();
			zoomTablesProvider = Workflow.Get<ZoomTablesProvider>();
		}
	}
}
