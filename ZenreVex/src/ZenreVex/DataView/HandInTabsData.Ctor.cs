using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public partial class HandInTabsData
    {
        /// <summary>A hand of a hand list's tab, seen by the player in focus, with what that player won in it.</summary>
        public HandInTabsData(Hand hand, string heroname, IReplayerHandListProvider replayerHandListProvider)
        {
            HandViewProps = HandViewProps.Create(hand)
                .Player(heroname)
                .AssignReplayer()
                .Build()
                .WithReplayerHandListProvider(replayerHandListProvider);
            Heroname = heroname;

            // With no hero name, or no such player in the hand, NetWon and EvNetWon stay 0.
            var hero = heroname == null ? null : hand.FindPlayer(heroname);
            if (hero != null)
            {
                NetWon = hero.AmountWonInHand;
                // When the hero has no all-in EV, the amount actually won is used.
                EvNetWon = hero.AllInEvInHand ?? hero.AmountWonInHand;
            }
        }
    }
}
