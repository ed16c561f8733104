/*
 * Provides a fluent builder for HandViewProps, the settings a hand view is shown with: the hand,
 * the player in focus, the filter group, display options and context. Each builder call writes
 * into one props instance, which Build returns as it is.
 */
using ZenreVex.DataView.Controls;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using ZenreVex.Poker;
using System.Collections.Generic;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public partial class HandViewPropsBuilder
    {
        /// <summary>
        /// Every call mutates this one instance, so calling Build twice returns the same object,
        /// and later builder calls change props already handed out.
        /// </summary>
        private readonly HandViewProps _props;

        public HandViewPropsBuilder NoteGroups(List<NoteGroup> noteGroups)
        {
            _props.Context.NoteGroups = noteGroups;
            return this;
        }

        public HandViewPropsBuilder Player(NicknameRoom player)
        {
            _props.PlayerInFocus = player.Nickname;
            return this;
        }

        public HandViewPropsBuilder Player(string nickname)
        {
            _props.PlayerInFocus = nickname;
            return this;
        }

        public HandViewPropsBuilder Player(IFocusedPlayerProvider iFocusedPlayerProvider)
        {
            // A null provider leaves the current one in place.
            if (iFocusedPlayerProvider != null)
                _props.Context.IFocusedPlayerProvider = iFocusedPlayerProvider;

            return this;
        }

        public HandViewPropsBuilder Group(FilterGroup group)
        {
            _props.Group = group;
            return this;
        }

        public HandViewPropsBuilder AssignReplayer(bool value = true)
        {
            _props.Options.AssignReplayer = value;
            return this;
        }

        public HandViewPropsBuilder Config(ConfigHandView config)
        {
            _props.Context.Config = config;
            return this;
        }

        public HandViewPropsBuilder Filter(int filterId)
        {
            _props.Context.FilterId = filterId;
            return this;
        }

        public HandViewPropsBuilder DisplayDatePlayed(bool value = true)
        {
            _props.Options.DisplayDatePlayed = value;
            return this;
        }
        
        /// <summary>
        /// Reading this property sets the marked-list flag on the context and returns the builder,
        /// so it can sit in a chain without parentheses. Merely evaluating it has that side effect.
        /// </summary>
        public HandViewPropsBuilder IsMarkedHandsList
        {
            get
            {
                _props.Context.IsMarkedHandsList = true;
                return this;
            }
        }
        
        public HandViewProps Build()
        {
            return _props;
        }
    }
    
    public partial class HandViewProps
    {
        public Hand Hand;
        public string PlayerInFocus;
        public FilterGroup Group;
        public HandViewOptions Options;
        public HandViewContext Context;

        public static HandViewPropsBuilder Create(Hand hand)
        {
            return new HandViewPropsBuilder(hand);
        }

        /// <summary>
        /// Changes the shared Context in place rather than a copy, so any other props holding the
        /// same context see the new provider.
        /// </summary>
        public HandViewProps WithReplayerHandListProvider(IReplayerHandListProvider replayerHandListProvider)
        {
            Context.ReplayerHandListProvider = replayerHandListProvider;
            return this;
        }
    }
}
