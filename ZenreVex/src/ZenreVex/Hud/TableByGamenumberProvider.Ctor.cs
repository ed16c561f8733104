using Common;

namespace ZenreVex.Hud;

public partial class TableByGamenumberProvider
{
	/// <summary>Keeps the table window of each new hand the HUD receives (PartyPoker's).</summary>
	public TableByGamenumberProvider()
	{
		// The handler keeps only PartyPoker hands; other rooms' hands are ignored.
		Workflow.EventAggregator.GetEvent<DynamicNewHandReceived>().Subscribe(DynamicHandProcessedHandler);
	}
}
