/*
 * Carries hand-list data for a replayer view: the list's hand ids and the hands loaded at start,
 * both fetched from a provider for the current hand, plus an editor-preview flag.
 */
using ZenreVex.DataView;
using ZenreVex.DataView.Controls;
using System.Collections.Generic;

namespace ZenreVex.Replayer
{
    public class ReplayerViewContext
    {
        public List<HandIdViewProps> Hands;
        public List<HandViewProps> LoadedHands;
        public bool IsEditorsPreview;

        #region Ctor

        public ReplayerViewContext() { }

        public ReplayerViewContext(IReplayerHandListProvider provider, HandViewProps currentHand)
        {
            // With a null provider both lists stay null; otherwise currentHand must be non-null,
            // since its Hand is read.
            Hands = provider == null ? null : provider.GetReplayerHandList(currentHand.Hand);
            LoadedHands = provider == null ? null : provider.GetReplayerInitialHands(currentHand.Hand);
        }

        #endregion
    }
}
