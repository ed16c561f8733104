/*
 * Builds per-hand view settings from a hand id and turns them into HandViewProps once the Hand is
 * loaded. Callers chain HandIdViewPropsBuilder methods, and Build then checks that filter-based
 * player detection has a filter to work with. ToHandViewProps picks the player in focus in one of
 * two ways. When detection is on, it runs the context filter through HandAnalyzer; otherwise it
 * uses an explicit nickname or the focused-player provider. Group, Options and Context are passed
 * along by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.DataView.Controls;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class HandIdViewPropsBuilder
    {
        private HandIdViewProps _props;

        /// <summary>
        /// A null provider is ignored, leaving whatever provider the context already holds.
        /// </summary>
        public HandIdViewPropsBuilder Player(IFocusedPlayerProvider iFocusedPlayerProvider)
        {
            if (iFocusedPlayerProvider != null)
                _props.Context.IFocusedPlayerProvider = iFocusedPlayerProvider;

            return this;
        }

        public HandIdViewPropsBuilder Player(string nickname)
        {
            _props.PlayerInFocus = nickname;
            return this;
        }

        public HandIdViewPropsBuilder NoteGroups(List<NoteGroup> noteGroups)
        {
            _props.Context.NoteGroups = noteGroups;
            return this;
        }

        public HandIdViewPropsBuilder Filter(int filterId)
        {
            _props.Context.FilterId = filterId;
            return this;
        }

        public HandIdViewPropsBuilder CustomFilter(Filter filter)
        {
            _props.Context.CustomFilter = filter;
            return this;
        }

        public HandIdViewPropsBuilder Group(FilterGroup filterGroup)
        {
            _props.Group = filterGroup;
            return this;
        }

        public HandIdViewPropsBuilder DetectPlayerBasedOnFilter(bool value)
        {
            _props.DetectPlayerBasedOnFilter = value;
            return this;
        }

        public HandIdViewPropsBuilder DetectPlayerIfHeHitedFilterOpps(bool value = true)
        {
            _props.DetectPlayerBasedOnHitedFilterOpp = value;
            return this;
        }

        /// <summary>
        /// Passing null keeps the earlier value, so a null type never clears a type set before.
        /// </summary>
        public HandIdViewPropsBuilder DetectedByFilterPlayerHitedAction(ActionTypes? type)
        {
            if (type != null)
                _props.PlayerInFocusHitedActionType = type;

            return this;
        }

        public HandIdViewPropsBuilder DetectedByFilterPlayerPocketHandCellNmb(int cellNmb)
        {
            _props.PlayerInFocusPocketHandCellNmb = cellNmb;
            return this;
        }

        public HandIdViewProps Build()
        {
            // Detection needs a filter, so with DetectPlayerBasedOnFilter true, FilterId 0 and no
            // CustomFilter, Build throws rather than return props that could not pick a player
            // that way.
            if (_props.DetectPlayerBasedOnFilter && (_props.Context.FilterId == 0 && _props.Context.CustomFilter == null))
                throw new InvalidOperationException("Context.FilterId and _props.Context.CustomFilter can't be zero if DetectPlayerBasedOnFilter is true");

            return _props;
        }
    }

    public partial class HandIdViewProps
    {
        public int HandId;

        public string PlayerInFocus;

        public bool DetectPlayerBasedOnFilter = false;

        public bool DetectPlayerBasedOnHitedFilterOpp = false;

        public ActionTypes? PlayerInFocusHitedActionType;

        public int PlayerInFocusPocketHandCellNmb;

        public FilterGroup Group;

        public HandViewOptions Options;

        public HandViewContext Context;

        public static HandIdViewPropsBuilder Create(int handId)
        {
            return new HandIdViewPropsBuilder(handId);
        }

        public static List<HandIdViewProps> FromHandIds(IEnumerable<int> handIds,
            Func<HandIdViewPropsBuilder, HandIdViewPropsBuilder> build)
        {
            // ToList forces every builder to run here, so one failing Build aborts the whole list.
            var props = handIds.Select(x => build(Create(x)).Build());
            return props.ToList();
        }

        public HandViewProps ToHandViewProps(Hand hand)
        {
            FilterCheckProxy filterProxy = null;
            if (DetectPlayerBasedOnFilter && Context.Filter != null)
                filterProxy = new FilterCheckProxyConverter().Convert(Context.Filter);
           
            var props = new HandViewProps
            {
                Hand = hand
            };

            // Without a filter in the context, detection is skipped and the nickname or provider
            // path below is used, even if DetectPlayerBasedOnFilter is set.
            if (DetectPlayerBasedOnFilter && Context.Filter != null)
            {
                if (!DetectPlayerBasedOnHitedFilterOpp)
                {
                    var hitedHeroModels = new HandAnalyzer(hand).CheckCases(filterProxy);
                    // The first player the analyzer reports becomes the focus; with no hits the
                    // focus stays null.
                    props.PlayerInFocus = hitedHeroModels?.FirstOrDefault();
                }
                else
                {
                    var filterResults = new HandAnalyzer(hand).CheckFilterExtraData(filterProxy);
                    // A player qualifies only when the filter's opportunity was hit, the action
                    // matches, and their preflop cell number equals
                    // PlayerInFocusPocketHandCellNmb. Check counts as Call here: with
                    // PlayerInFocusHitedActionType set to Call, a player whose hit action was
                    // Check matches. With no type set, any action other than the enum's default
                    // value matches. A player without pocket cards yields a null cell number and
                    // never matches.
                    var filterResult = filterResults?.FirstOrDefault(x => x.Value.HitCaseOpp.Opp && (PlayerInFocusHitedActionType != null ? (x.Value.HitedAction.Type == ActionTypes.Check ? ActionTypes.Call : x.Value.HitedAction.Type) == PlayerInFocusHitedActionType.Value : x.Value.HitedAction.Type != default(ActionTypes)) && hand.FindPlayer(x.Key).PocketCards?.GetPreflopCellNmb() == PlayerInFocusPocketHandCellNmb);
                    props.PlayerInFocus = filterResult?.Key;
                }
            }
            else
            {
                // An explicit nickname wins over the provider; with no Context the focus ends up
                // null.
                props.PlayerInFocus = PlayerInFocus ?? Context?.IFocusedPlayerProvider?.GetFocusedPlayer(hand).Nickname;
            }
            
            props.Group = Group;
            props.Options = Options;
            props.Context = Context;
            return props;
        }
    }
}
