using System.Collections.Generic;
using Xunit;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;
using ZenreVex.Replayer;

namespace CalsaLia.Tests.Views
{
    /// <summary>What the replayer opens with, as a hand view asks for it (double click on a hand of a list).</summary>
    public class ReplayerViewPropsTests
    {
        // The hands of a list (a report row's hands in the hand list).
        private class HandList : IReplayerHandListProvider
        {
            /// <summary>
            /// The list holds two hands, with ids 7 and 8.
            /// </summary>
            public readonly List<HandIdViewProps> Hands = new List<HandIdViewProps> { new HandIdViewProps { HandId = 7 }, new HandIdViewProps { HandId = 8 } };

            public List<HandIdViewProps> GetReplayerHandList(Hand hand) => Hands;

            /// <summary>
            /// The list has no initial hands.
            /// </summary>
            public List<HandViewProps> GetReplayerInitialHands(Hand hand) => new List<HandViewProps>();
        }

        // A hand of a list is replayed beside that list's hands, with the navigation; a hand of no list alone. The builder
        // wrote into options and a context that nothing made, and the replayer never opened.
        [Fact]
        public void AHandOfAListIsReplayedBesideTheListsHands()
        {
            var list = new HandList();
            // The list provider comes in through the hand view props.
            var props = ReplayerViewProps.Create(new HandViewProps().WithReplayerHandListProvider(list)).ShowHud(false).Build();

            // Assert.Same checks that the context holds the provider's own list object, not a copy
            // of its hands.
            Assert.Same(list.Hands, props.Context.Hands);
            Assert.True(props.Options.ShowHandList);
            Assert.True(props.Options.ShowNavigation);

            // Without a hand list provider there is no list to show.
            var alone = ReplayerViewProps.Create(new HandViewProps()).EditorsPreview(true).Build();
            Assert.False(alone.Options.ShowHandList);
            Assert.True(alone.Context.IsEditorsPreview);
        }
    }
}
