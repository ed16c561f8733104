/*
 * Shows the hands behind a statistics cell as a HandListView. GetRootView fills the list once.
 * With displayAllHands it uses the full hand list from the preflop diagram data. Otherwise it uses
 * the postflop hand ids, reduced to one entry per hand id, each with its filter group.
 * OnFilterStatDataChanged records the last hand id of the current preflop or postflop data and
 * sets RequiresUpdate. UpdateRootView then loads the recorded hands that are not already listed,
 * inserts them at the top and clears the recorded ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using static ZenreVex.DataModel.IdExtentions;

namespace ZenreVex.DataView
{
	/// <summary>
	///     For displaying list of hands
	/// </summary>
	public partial class HandsContainerViewLogical : FrameworkElementLogical
	{
		readonly StatisticsViewData statData;
		readonly StatisticsViewContext context;
		readonly Size size;

		readonly Filter filter;
		readonly bool displayAllHands;
		readonly bool? displayAllHandsPreferedWon;

		/// <summary>
		/// Holds the hand ids recorded by OnFilterStatDataChanged until UpdateRootView consumes
		/// them.
		/// </summary>
		readonly List<int> newlyAddedHandIds = new List<int>();

		const int newHandsToDisplayCount = 500;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnFilterStatDataChanged()
		{
			if (filter == null) return;

			// it is possible that new hands were added to database and we need to display them
			var lastAddedHandId = filter.IsPreflopFilter()
				? statData.StatData?.PreflopDiagramData?.PreflopCellDatas?.Last().HandId
				: statData.StatData?.PostflopDiagramData?.HandsIds?.Last().HandId;

			if (lastAddedHandId != null)
			{
				newlyAddedHandIds.Add(lastAddedHandId.Value);
				RequiresUpdate = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override FrameworkElement UpdateRootView(FrameworkElement rootView)
		{
			var handList = (HandViewsLazyCollection) ((HandListView) rootView).DataContext;

			// Ids whose hand is already in the list are dropped before the hands are loaded from
			// the database.
			foreach (var hand in HandsFromDatabaseProvider.ToHandsFromDatabase(newlyAddedHandIds.Where(x => handList.All(y => y.Hand.IdInDatabase != x)), true, true))
			{
				// Preflop filters get no group. Postflop hands take the filter group of the last
				// hand-id entry matching the hand.
				var filterGroup =
					filter.IsPreflopFilter()
						? null
						: statData.StatData?.PostflopDiagramData.HandsIds?.Last(x => x.HandId == hand.IdInDatabase).FilterGroupId.Cast<int>().GetEntity<FilterGroup>();

				// Index 0 puts the new hand ahead of every hand already shown.
				handList.Insert(0, new HandViewProps
				{
					Hand = hand,
					PlayerInFocus = statData.Nickname,
					Group = filterGroup
				}.WithReplayerHandListProvider(handList));
			}

			// Clearing stops the next update from trying the same ids again.
			newlyAddedHandIds.Clear();

			return (HandListView) rootView;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override FrameworkElement GetRootView()
		{
			HandListView handListView = null;

			// in some cases preflopCellDatas is null, as AddPlayerHandsToDataModel has condition 
			// that it is possible to have add only posflop hands to datamodel
			if (statData.StatData != null && filter != null)
			{
				if (displayAllHands && statData.StatData.PreflopDiagramData != null)
				{
					// Every id gets the same player, filter and note group settings.
					// displayAllHandsPreferedWon is passed on to choose which hands GetHandsIdsAll
					// returns.
					handListView = HandListView.Create(HandIdViewProps.FromHandIds(statData.StatData.PreflopDiagramData.GetHandsIdsAll(displayAllHandsPreferedWon), _ => _
						.Player(statData.Player.Nickname)
						.DetectPlayerBasedOnFilter(context.IsRangeResearchReport)
						.Filter(filter.Id)
						.NoteGroups(context.NoteGroups)));
				}
				else if (!displayAllHands && statData.StatData.PostflopDiagramData != null && statData.StatData.PostflopDiagramData.HandsIds != null)
				{
					// DistinctBy keeps one entry per hand id, so a hand that appears several times
					// in HandsIds is listed once.
					handListView = HandListView.Create(statData.StatData.PostflopDiagramData.HandsIds.DistinctBy(_ => _.HandId, _ => _.HandId).Select(x => new HandIdViewPropsBuilder(x.HandId)
						.Player(statData.Nickname)
						.DetectPlayerBasedOnFilter(context.IsRangeResearchReport)
						.Group(x.FilterGroupId.GetFilterGroupLongId().GetEntity<FilterGroup>())
						.NoteGroups(context.NoteGroups)
						.Filter(filter.Id)
						.Build()).ToList());
				}
			}

			// When no data source applies, an empty HandListView is used, so the size limits are
			// still applied to a real element.
			var res = SetProperties(handListView ?? new HandListView());

			res.MaxWidth = size.Width;
			res.MaxHeight = size.Height;

			return res;
		}				
	}
}
