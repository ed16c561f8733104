using System;
using System.Collections.Generic;
using System.Linq;
using Common;

using ZenreVex.Hud.Indicators;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
	/// <summary>
	/// Used for injection HUD dependences
	/// </summary>
	public class HudModule
	{
		public void Initialize()
		{
			// One FindTableDynamic is registered as IFindTable and also passed to HudManager and
			// the indicators, so all share its table data.
			var instance = new FindTableDynamic();
			Workflow.RegisterInstance<IFindTable>(instance); //used in many places
			Workflow.RegisterInstance<TableByGamenumberProvider>(new TableByGamenumberProvider()); //used in HudService.GetHudForTable
			Workflow.RegisterInstance<DeanonimManager>(new DeanonimManager()); //used in HudService.GetHudForTable
			Workflow.RegisterInstance<ZoomTablesProvider>(new ZoomTablesProvider()); //used in HudService.GetHudForTable
			Workflow.RegisterInstance<TablesPsdCache>(new TablesPsdCache()); //used in HudService.GetHudForTable
			// Must follow the TablesPsdCache registration: the HudManager constructor reads
			// TablesPsdCache and IRegHelper from Workflow.
			Workflow.RegisterInstance<HudManager>(new HudManager(instance)); //used in HudService.GetHudForTable
			Workflow.RegisterInstance<RemoteTitleHelperPSOnce>(new RemoteTitleHelperPSOnce());
			Workflow.RegisterInstance<IActionHitsStatRanges>(new ActionHitsRanges()); //used in ReplayerHudController: actions' stat ranges from the players' statistics
			Workflow.RegisterInstance(CreateActionHelperIndicators(instance)); //shown by ActionHelperIndicatorsView
			Workflow.RegisterInstance(new PokerMasterReloginRequiredIndicator()); //shown by PokerMasterReloginRequiredIndicatorView
		}

		/// <summary>
		/// One indicator for each room whose dynamic HUD runs through side programs (named by their abbreviations).
		/// A room with a caption whose game numbers are not the hand histories' (those FindTableDynamic does not keep)
		/// has its auto-imported hands matched to the caption's by their tables.
		/// </summary>
		private static List<ActionHelperIndicatorViewModel> CreateActionHelperIndicators(IFindTable findTable)
		{
			// Distinct drops duplicate values that aliased enum names give in Enum.GetValues.
			return Enum.GetValues(typeof(Rooms)).Cast<Rooms>().Distinct()
				.Where(room => room.IntegratedSideSoftwares().Count > 0)
				.Select(room =>
				{
					// Rooms with a Pacific or Full Tilt caption get the indicator that matches
					// hands to tables by window handle.
					ActionHelperIndicatorViewModel indicator = room.IntegratedSideSoftwares().Any(x => x == SideSoftware.PacificCaption || x == SideSoftware.FullTiltCaption)
						? new ActionHelperIndicatorByTableHwnd(findTable)
						: new ActionHelperIndicatorViewModel();
					indicator.Room = room;
					// Abbreviations are deduplicated and joined with "/"; the full names are
					// joined with ", " without deduplication.
					indicator.ProgramAbbreviation = string.Join("/", room.IntegratedSideSoftwares().Select(x => x.ToAbbr()).Distinct());
					indicator.ProgramName = string.Join(", ", room.IntegratedSideSoftwares());
					return indicator;
				})
				.ToList();
		}
	}
}
