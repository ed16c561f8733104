/*
 * Accumulates settings on a single ReplayerViewProps through Change, each method returning the
 * builder so calls can be chained. Hand sets the current hand, rebuilds the context from the
 * hand's list provider, and derives ShowHandList from it. Build returns that same instance rather
 * than a copy, so calls made after Build still alter the returned object.
 */
using ZenreVex.DataView;
using ZenreVex.Model;
using System;

namespace ZenreVex.Replayer
{
    public class ReplayerViewPropsBuilder
    {
        ReplayerViewProps _props = new ReplayerViewProps();

        /// <summary>The hand replayed, with the hands of the list it comes from (its context's), shown beside it.</summary>
        public ReplayerViewPropsBuilder Hand(HandViewProps hand)
        {
            Change(x => x.CurrentHand = hand);
            // A null hand or missing context yields a context whose lists are null.
            Change(x => x.Context = new ReplayerViewContext(hand?.Context?.ReplayerHandListProvider, hand));
            // Lifted comparison: null?.Count > 0 is false, so the list shows only when Hands holds
            // at least one item.
            Change(x => x.Options.ShowHandList = x.Context.Hands?.Count > 0);
            return this;
        }

        public ReplayerViewPropsBuilder ShowHud(bool value = true)
        {
            Change(x => x.Options.ShowHud = value);
            return this;
        }

        public ReplayerViewPropsBuilder HudProfile(HudProfile hudProfile)
        {
            Change(x => x.Options.HudProfile = hudProfile);
            return this;
        }

        public ReplayerViewPropsBuilder EditorsPreview(bool value)
        {
            // Writes into the current Context, so call it after Hand; Hand replaces the Context
            // and drops this flag.
            Change(x => x.Context.IsEditorsPreview = value);
            return this;
        }

        /// <summary>
        /// Reading this property sets the flag, which allows chains such as
        /// Create(h).IsMini.AutoPlay.
        /// </summary>
        public ReplayerViewPropsBuilder IsMini
        {
            get
            {
                return Change(x => x.Options.IsMini = true);
            }
        }

        public ReplayerViewPropsBuilder AutoPlay
        {
            get
            {
                return Change(x => x.Options.AutoPlay = true);
            }
        }

        public ReplayerViewPropsBuilder Change(Action<ReplayerViewProps> action)
        {
            action(_props);
            return this;
        }

        public ReplayerViewProps Build()
        {
            return _props;
        }
    }
}
