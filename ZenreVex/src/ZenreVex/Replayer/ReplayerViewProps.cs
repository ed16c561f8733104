/*
 * Groups the hand to replay with its display options and list context. Create starts a builder
 * seeded with that hand.
 */
using System;
using ZenreVex.Model;
using System.Windows;
using ZenreVex.DataView;

namespace ZenreVex.Replayer
{
    public partial class ReplayerViewProps
    {
        public HandViewProps CurrentHand;
        public ReplayerViewOptions Options;
        public ReplayerViewContext Context;

        public static ReplayerViewPropsBuilder Create(HandViewProps hand)
        {
            return new ReplayerViewPropsBuilder()
                .Hand(hand);
        }

        /// <summary>
        /// Checks only CurrentHand; Options and Context may still be null after this passes.
        /// </summary>
        public void Validate()
        {
            if (CurrentHand == null)
            {
                throw new InvalidOperationException($"{nameof(this.CurrentHand)} can't be null");
            }
        }

    }
}
