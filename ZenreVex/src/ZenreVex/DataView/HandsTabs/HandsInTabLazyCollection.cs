/*
 * Lazy collection of report hand rows. It loads each hand from the database, picks its focused
 * player through the focused player provider and wraps both in HandInTabsData. For the replayer,
 * every row becomes id props that share this collection's provider and point back at it, with the
 * date hidden. The loaded items give their view props as the initial hands.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Common.Controls.ViewModels;
using ZenreVex.DataModel;
using ZenreVex.DataView.Controls;
using ZenreVex.DataView.HandList;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView.HandsTabs
{
	public partial class HandsInTabLazyCollection : ScrollableLazyObservableCollection<ReportHandData, HandInTabsData>,
		IReplayerHandListProvider
	{
		private readonly List<ReportHandData> _reportHandDatas;

		public IFocusedPlayerProvider _iFocusedPlayerProvider => _iFocusedPlayerProviderInternal;
		private readonly IFocusedPlayerProvider _iFocusedPlayerProviderInternal;

		public override HandInTabsData LoadItem(ReportHandData reportHandData)
		{
			var hand = HandsFromDatabaseProvider.GetHand(reportHandData.HandId);
			// A hand not found in the database yields a null item, and the focused player provider
			// is never asked.
			if (hand == null)
				return null;
			var nick = _iFocusedPlayerProvider.GetFocusedPlayer(hand);
			return new HandInTabsData(hand, nick.Nickname, this);
		}

		public List<HandIdViewProps> GetReplayerHandList(Hand hand)
		{
			return _reportHandDatas.ToList(a => ConvertToHandIdViewProps(a));
		}

		protected HandIdViewProps ConvertToHandIdViewProps(ReportHandData data) 
		{
			return new HandIdViewProps()
			{
				HandId = data.HandId,
				Context = {
					IFocusedPlayerProvider = _iFocusedPlayerProvider,
					ReplayerHandListProvider = this,
				},
				Options = {
					DisplayDatePlayed = false
				}
			};
		}

		public List<HandViewProps> GetReplayerInitialHands(Hand hand)
		{
			return this.ToList(x => x.HandViewProps);
		}
	}
}
