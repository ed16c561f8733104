using Common;

using ZenreVex.Import;
using ZenreVex.Model;

namespace ZenreVex.Hud
{
	/// <summary>
	/// Used for injection HUD dependences
	/// </summary>
	public class HudModule
	{
		public void Initialize()
		{
			var instance = new FindTableDynamic();
			Workflow.RegisterInstance<IFindTable>(instance); //used in many places
			Workflow.RegisterInstance<TableByGamenumberProvider>(new TableByGamenumberProvider()); //used in HudService.GetHudForTable
			Workflow.RegisterInstance<DeanonimManager>(new DeanonimManager()); //used in HudService.GetHudForTable
			Workflow.RegisterInstance<ZoomTablesProvider>(new ZoomTablesProvider()); //used in HudService.GetHudForTable
			Workflow.RegisterInstance<TablesPsdCache>(new TablesPsdCache()); //used in HudService.GetHudForTable
			Workflow.RegisterInstance<HudManager>(new HudManager(instance)); //used in HudService.GetHudForTable
			Workflow.RegisterInstance<RemoteTitleHelperPSOnce>(new RemoteTitleHelperPSOnce());
			Workflow.RegisterInstance<IActionHitsStatRanges>(new ActionHitsRanges()); //used in ReplayerHudController: actions' stat ranges from the players' statistics
		}
	}
}
