using Common;
using ZenreVex.Import;

namespace ZenreVex.Hud;

public partial class ZoomTablesProvider
{
	/// <summary>The zoom tables, known from the zoom hands auto-imported, their table found by the IFindTable that
	/// HudModule registers first.</summary>
	public ZoomTablesProvider()
	{
		// The finder is fetched once, here.
		_tableFinder = Workflow.Get<IFindTable>();
		// Only hands auto-imported after construction are seen.
		Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(DynamicHandProcessedHandler);
	}
}
