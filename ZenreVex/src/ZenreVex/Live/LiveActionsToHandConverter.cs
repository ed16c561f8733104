/*
 * Builds a processed Hand from a verified live action sequence. It starts from the start state
 * with a preflop street, then walks the actions in order: deal actions open a new street, betting
 * actions go into the most recently opened street, and shown-card and summary actions attach
 * pocket cards to players by seat. The finished hand is then processed with a registered
 * IRegHelper or a fallback.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using JalriVo;
using JalriVo.LiveActions;
using DealLive = JalriVo.DealLive;

namespace ZenreVex.Live
{
    public class LiveActionsToHandConverter : ILiveHandActionsConverter, IConverter<LiveHandActions, Hand>
    {
        public Hand Convert(LiveHandActions liveHandActions)
        {
            if (liveHandActions == null)
                throw new ArgumentNullException("liveHandActions");

            // Verification runs before any data is read, so an inconsistent sequence fails before
            // a partial hand is built.
            liveHandActions.Verify();

            StreetData preflopData = null;
            StartHandLive start = liveHandActions.StartHandLive;
            Hand hand = Hand.FromStartHandLive(start);

            // Preflop is created up front because betting actions come before the first deal;
            // preflopData then serves as the current street for the whole loop.
            preflopData = new StreetData { Street = Streets.Preflop };
            hand.StreetDatas = new List<StreetData>() { preflopData };

            foreach (ILiveAction action in liveHandActions.Actions)
            {
                if (action is DealLive)
                {
                    DealLive realAction = (DealLive)action;
                    // Reassigning the current street makes every later ActionLive land here, so
                    // actions must arrive in deal order.
                    preflopData = new StreetData
                    {
                        Street = realAction.Street.ToStreets(),
                        StreetBoardCards = realAction.StreetCards.ReadCards()
                    };

                    hand.StreetDatas.Add(preflopData);
                }
                else if (action is ActionLive)
                {
                    ActionLive realAction = (ActionLive)action;
                    if (realAction.Type == null)
                        throw new InvalidOperationException("Action should have type defined");

                    // A missing amount becomes 0, as for checks or folds; the nickname is resolved
                    // from the seat through the start state.
                    preflopData.Actions.Add(new ActionInHand()
                    {
                        Type = realAction.Type.Value.ToActionTypes(),
                        Amount = realAction.Amount ?? 0,
                        Nickname = start.GetNickname(realAction.SeatNmb)
                    });
                }
                else if (action is ShowedCardsLive)
                {
                    ShowedCardsLive realAction = (ShowedCardsLive)action;
                    hand.GetPlayer(realAction.SeatNmb).PocketCards = new PocketCards(realAction.PoketCards);
                }
                else if (action is SummaryLive)
                {
                    foreach (var summaryInfo in ((SummaryLive)action).SummaryPlayerInfos)
                    {
                        // Summary cards overwrite any cards set earlier for the same seat, while a
                        // null ShownCards leaves earlier cards in place.
                        var player = hand.GetPlayer(summaryInfo.SeatNmb);
                        if (summaryInfo.ShownCards != null)
                            player.PocketCards = new PocketCards(summaryInfo.ShownCards);
                    }
                }
            }

            // RegHelper_EveryoneFish is used only when no IRegHelper is registered in Workflow.
            hand.Process(Workflow.Get<IRegHelper>() ?? new RegHelper_EveryoneFish());
            return hand;
        }
    }
}
