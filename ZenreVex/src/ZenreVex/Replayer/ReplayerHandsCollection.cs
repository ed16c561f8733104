/*
 * Loads replayer hand list items from the database a piece at a time and hides hands the current
 * filter rejects. LoadItem fetches the hand, skips it if it is missing, filtered out or already
 * listed, and builds an item showing the focused player. LoadNextAsync checks the filter again
 * after the base load. ApplyFilter stops loading, swaps the filter, empties the list and reloads
 * the first portion.
 */
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Common.Controls.ViewModels;
using ZenreVex.DataView;
using ZenreVex.Database;
using ZenreVex.ParseAndProcess;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ZenreVex.Replayer
{
    public partial class ReplayerHandsCollection : ScrollableLazyObservableCollection<HandIdViewProps, ReplayerHandListItemViewModel>
    {
        public ReplayerHandListFilter Filter { get; set; }

        // ReSharper disable once OverridingMemberInBaseTypeHasDifferentSignature
        public override async Task<ReplayerHandListItemViewModel> LoadNextAsync()
        {
            var res  = await base.LoadNextAsync();
            if (res == null)
                return res;

            if (Filter == null)
                return res;

            if (Filter.Hits(res.Model.Hand))
                return res;

            // A rejected item is taken out of the collection, and null is returned in its place.
            Remove(res);

            return null;
        }

        public override ReplayerHandListItemViewModel LoadItem(HandIdViewProps handIdViewProps)
        {
            Hand hand = HandsFromDatabaseProvider.GetHand(handIdViewProps.HandId);

            if (hand == null)
                return null;

            if (Filter != null && !Filter.Hits(hand))
                return null;

            // Hands are matched by database id, so a second request for a listed hand only logs a
            // warning.
            if (this.Any(x => x.Model.Hand.IdInDatabase == handIdViewProps.HandId))
            {
                LogSessions.Replayer.LogWarning("Trying to add duplicate hand into ReplayerHandsCollection with handId = " + handIdViewProps.HandId);
                return null;
            }

            var handViewProps = handIdViewProps.ToHandViewProps(hand);

            // An explicit PlayerInFocus wins; otherwise the nickname comes from the focused player
            // provider, if the context has one.
            return ReplayerHandListItemViewModel.FromHand(hand, handViewProps.PlayerInFocus ?? handViewProps.Context.IFocusedPlayerProvider?.GetFocusedPlayer(hand).Nickname);
        }

        public async Task ClearFilter()
        {
            if (Filter != null)
            {
                await ApplyFilter(null);
            }
        }

        public async Task ApplyFilter(ReplayerHandListFilter filter)
        {
            CancelLoadingRequested = true;

            // BreakOnFails is true only when the filter is cleared and false while a filter is
            // set.
            if (filter == null)
                BreakOnFails = true;
            else
                BreakOnFails = false;

            Filter = filter;
            Clear();
            await LoadFirstPortion();
        }
    }
}
