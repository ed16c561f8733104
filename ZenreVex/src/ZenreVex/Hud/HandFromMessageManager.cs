/*
 * Builds and updates Hand objects from dynamic table messages, keyed by game number, while holding
 * one lock. A StartHand message creates a hand through ConvertToHand, fills it from the verified
 * window title, marks the hero, drops sitting-out players and stores it with Preflop as its
 * current street. Action and Deal messages look up the stored hand, clone it, add the action or
 * board cards to the clone, and store the clone in its place, so the hand returned earlier keeps
 * its own player and action lists. The StartHand for a game number must come before its Actions
 * and Deals; otherwise those messages reach the exception at the end.
 */
namespace ZenreVex.Hud
{

	using global::Common;
	using ZenreVex.Model;
	using Gurock.SmartInspect;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using ZenreVex.Config;
    using ZenreVex.Common;
    using ZenreVex.Poker;
    using ClientServerCommon;
    using ZenreVex.ParseAndProcess;

    public partial class HandFromMessageManager
	{
		/// <summary>
		/// Tags every start hand and turns on the Pacific raise-to-bet handling for Action
		/// messages.
		/// </summary>
		private readonly SideSoftware sideSoftware;
		/// <summary>
		/// Second source for the hero name, tried after the name in the start message.
		/// </summary>
		private readonly IHeronameProvider heronameProvider;
		private readonly ITableTitleDataHelper titleDataHelper;
		private readonly IVerifyTableTitle verifyTableTitle;

		public Rooms Room { get; set; }

        /// <summary>
        /// Guards processedHands and gameNumberLastPlayedStreet; GetHand holds it for the whole
        /// call.
        /// </summary>
        private object lockObj;
		/// <summary>
		/// Latest hand for each game number; each new StartHand first drops any entry for the same
		/// table window.
		/// </summary>
		private Dictionary<long, Hand> processedHands;
		/// <summary>
		/// Street of the latest Deal for each game number; Action messages are added to this
		/// street.
		/// </summary>
		private Dictionary<long, Streets> gameNumberLastPlayedStreet;
		private ZoomTablesProvider zoomTablesProvider;

        public Hand GetHand(DynamicMessagesSequence msg)
        {
            try
            {
                // Entered inside the try, so the finally releases the lock on every return and on
                // the throw.
                Monitor.Enter(lockObj);

                {
                    if (msg.Type == DynamicMessageTypes.StartHand)
                    {
                        Hand hand = ConvertToHand(msg.StartHandMessage);
                        // Reads the window title again and again until verifyTableTitle accepts
                        // it, passing the two numeric limits through.
                        string title = new TableTitleReader().ReadTitleUntilVerified(() => WinApiHelper.GetWindowTitle(hand.TableHwnd), verifyTableTitle, 50, 2000);
                        TableTitleData data = titleDataHelper.GetData(title);
                        // Returning here stores nothing, so later Action and Deal messages for
                        // this game number reach the exception.
                        if (data == null)
                        {
                            Session session = LogSessions.Hud;
                            session.LogWarning("titleData is null for " + title);
                            return null;
                        }

                        DynamicParseHelper.ReadTitleData(hand, data);

                        // Only Omaha or Hold'em hands go on; others log the title data and return
                        // null without being stored.
                        if (!hand.IsOmaha && !data.IsHoldem)
                        {
                            Session session = LogSessions.Hud;
                            session.LogWarning("DynamicHand not parsed because hand.IsOmaha == false && titleData.IsHoldem == false");
                            session.LogObjectValue("titleData", JsonHelper.Serialize(data));
                            return null;
                        }

                        // The first name that is not null wins: the message, then the provider,
                        // then the room config.
                        hand.Heroname = msg.StartHandMessage.Heroname ?? heronameProvider.GetHeroname() ?? ConfigRooms.I.GetHeroname(Room);

                        if (hand.Heroname is not null)
                        {
                            // An exact nickname match; a hero who is sitting out goes to
                            // HeroPlayerSitOuted and HasHero stays false.
                            PlayerInHand playerInHand = hand.Players.FirstOrDefault(x => x.Nickname == hand.Heroname);
                            if (playerInHand is not null)
                            {
                                playerInHand.IsHero = true;
                                if (playerInHand.IsSittingOut)
                                {
                                    hand.HeroPlayerSitOuted = playerInHand;
                                }
                                else
                                {
                                    hand.HasHero = true;
                                    hand.HeroPlayer = playerInHand;
                                }
                            }
                        }

                        // Runs after the hero lookup, so a sitting-out hero is still recorded even
                        // though he leaves Players.
                        hand.Players.RemoveAll(x => x.IsSittingOut);

                        // A hand already marked zoom stays zoom; a null answer from the provider
                        // counts as not zoom.
                        hand.IsZoom = hand.IsZoom || (zoomTablesProvider.IsZoomTable(hand.TableHwnd) ?? false);
                        // Preflop exists from the start, so actions that come before any Deal have
                        // a street to go to.
                        hand.StreetDatas = new List<ParseAndProcess.StreetData>();
                        hand.StreetDatas.Add(new ParseAndProcess.StreetData() { Street = Streets.Preflop });
                        if (msg.ContainsEarlyActions)
                        {
                            foreach (ActionMessageData action in msg.Messages.OfType<ActionMessageData>())
                            {
                                ActionInHand actionInHand = new ActionInHand
                                {
                                    Nickname = action.Nickname,
                                    Type = action.ActionType,
                                    Amount = action.BetAmount
                                };

                                // Any early action means the hand has left its initial state.
                                hand.IsInInitialState = false;
                                hand.GetOrCreateStreetData(Streets.Preflop).Actions.Add(actionInHand);
                            }
                        }

                        // Only one hand per table window is kept; the previous game on this window
                        // is dropped.
                        processedHands.RemoveAll(kv => kv.Value.TableHwnd == hand.TableHwnd);
                        processedHands.AddIfNotExists(hand.GameNumber, hand);
                        gameNumberLastPlayedStreet.AddIfNotExists(hand.GameNumber, Streets.Preflop);

                        // Hands whose game type can't be worked out get Unrecognized rather than
                        // null.
                        hand.GameTypeOption = GameTypeHelper.GetGameTypeOption(hand) ?? GameTypeOption.Unrecognized;
                        hand.IsStartupDynamicHand = true;
                        hand.SideSoftware = sideSoftware;
                        hand.DynamicMessage = msg;
                        return hand;

                    }
                    else if (msg.Type == DynamicMessageTypes.Action)
                    {
                        Hand oldHand = processedHands.GetValue(msg.GameNumber);
                        // Only the first message of the sequence is read.
                        ActionMessageData action = (ActionMessageData)msg.FirstMessage;
                        ActionInHand actionInHand = new ActionInHand
                        {
                            Nickname = action.Nickname,
                            Type = action.ActionType,
                            Amount = action.BetAmount
                        };

                        if (oldHand is not null)
                        {
                            // The stored hand is cloned, so a hand handed out earlier is not
                            // changed.
                            Hand hand = CloneHand(oldHand);
                            List<ActionInHand> actions = hand.GetOrCreateStreetData(gameNumberLastPlayedStreet.GetValue(hand.GameNumber)).Actions;

                            if (sideSoftware.IsPacific())
                            {
                                // Example on Pacific: flop actions so far [Check], a Raise comes
                                // in and is stored as Bet; with [Bet] already there it stays
                                // Raise.
                                if (actionInHand.Type == ActionTypes.Raise &&
                                    gameNumberLastPlayedStreet.GetValue(hand.GameNumber) != Streets.Preflop) //ignore preflop
                                {
                                    if (actions.All(x => x.Type != ActionTypes.Bet))
                                    {
                                        actionInHand.Type = ActionTypes.Bet;
                                    }
                                }
                            }

                            actions.Add(actionInHand);
                            // The clone replaces the stored hand, so the next message builds on
                            // this action.
                            processedHands.AddOrSet(oldHand.GameNumber, hand);

                            hand.DynamicMessage = msg;
                            return hand;
                        }
                    }
                    else if (msg.Type == DynamicMessageTypes.Deal)
                    {
                        Hand oldHand = processedHands.GetValue(msg.GameNumber);
                        DealMessageData dealMessageData = (DealMessageData)msg.FirstMessage;

                        if (oldHand is not null)
                        {
                            Hand hand = CloneHand(oldHand);
                            // A second Deal for the same street reuses its StreetData instead of
                            // adding another.
                            ParseAndProcess.StreetData streetData = hand.GetOrCreateStreetData(dealMessageData.Street);
                            // From now on, Action messages for this game go to the street just
                            // dealt.
                            gameNumberLastPlayedStreet[msg.GameNumber] = streetData.Street;

                            // A null or empty card list leaves the board unchanged but still moves
                            // the current street.
                            if (dealMessageData.NewBoardCards?.Count > 0)
                            {
                                streetData.StreetBoardCards.AddRange(dealMessageData.NewBoardCards);

                                // Relies on the order of the Streets values: on later streets than
                                // the flop, the first new card is stored as that street's card.
                                if (dealMessageData.Street > Streets.Flop)
                                {
                                    streetData.BoardStreetCard = dealMessageData.NewBoardCards[0];
                                }
                            }

                            processedHands.AddOrSet(msg.GameNumber, hand);

                            hand.DynamicMessage = msg;
                            return hand;
                        }
                    }
                    // Reached for any other message type, or when an Action or Deal has no stored
                    // hand.
                    throw new InvalidOperationException("position 1");
                }
            }
            finally { Monitor.Exit(lockObj); }
        }


        /// <summary>
        /// Copies the start message into a new hand marked dynamic and in its initial state; fields
        /// that come from the title are filled in later by ReadTitleData.
        /// </summary>
        private Hand ConvertToHand(StartHandMessageData message)
		{
            if (message is null) 
                throw new ArgumentNullException("msg");

            Hand hand = new()
            {
                Room = Room,
                GameNumber = message.GameNumber,
                IsDynamic = true,
                TableHwnd = message.TableHwnd,
                SBAmount = message.SBAmount,
                BBAmount = message.BBAmount,
                Ante = message.Ante,
                TableSize = message.TableSize,
                IsInInitialState = true,
                Players = message.Players.ToList(x => new PlayerInHand(x.Nickname)
                {
                    IsSittingOut = x.IsSittingOut,
                    InitialStacksize = x.InitialStacksize,
                    Position = x.Position,
                    SeatNmb = x.SeatNmb
                })
            };
			return hand;
		}

		/// <summary>
		/// Copies the hand's settings and builds new player and action objects, so appending to the
		/// clone leaves the source's lists alone. DynamicMessage is not set here; GetHand assigns
		/// it after cloning.
		/// </summary>
		private Hand CloneHand(Hand hand)
		{
			Hand clone = new()
			{
				Room = hand.Room,
				GameNumber = hand.GameNumber,
				IsDynamic = true,
				TableHwnd = hand.TableHwnd,
				SBAmount = hand.SBAmount,
				BBAmount = hand.BBAmount,
				Ante = hand.Ante,
				TableSize = hand.TableSize,
				TableTitle = hand.TableTitle,
				IsCap = hand.IsCap,
				IsTourney = hand.IsTourney,
				IsZoom = hand.IsZoom,
				IsLimit = hand.IsLimit,
				IsOmaha = hand.IsOmaha,
				Heroname = hand.Heroname,
				HasHero = hand.HasHero,
				FoldedPlayers = hand.FoldedPlayers.ToList(),
				TableName = hand.TableName,
				GameTypeOption = hand.GameTypeOption,
				SideSoftware = hand.SideSoftware
			};

			// Nickname is set in the initializer, after the constructor has run with null.
			clone.Players = hand.Players.Select(x => new PlayerInHand(null)
			{
				Nickname = x.Nickname,
				InitialStacksize = x.InitialStacksize,
				IsHero = x.IsHero,
				SeatNmb = x.SeatNmb,
				Position = x.Position,
				IsSittingOut = x.IsSittingOut
			}).ToList();

			// The hero is looked up again among the clone's own players; First throws if HasHero
			// is set but no player has the hero name.
			clone.HeroPlayer = clone.HasHero ? clone.Players.First(x => x.Nickname == clone.Heroname) : null;
            if (clone.HeroPlayer is null)
            {
            	// The sat-out hero is carried over only when there is no active hero.
            	clone.HeroPlayerSitOuted = hand.HeroPlayerSitOuted;
            }

			clone.StreetDatas = hand.StreetDatas.Select(x => new ParseAndProcess.StreetData()
			{
				Street = x.Street,
				StreetBoardCards = x.StreetBoardCards,
				BoardStreetCard = x.BoardStreetCard,
				Actions = x.Actions.Select(y => new ActionInHand()
				{
					Nickname = y.Nickname,
					Amount = y.Amount,
                    Type = y.Type,
					IsDynamicallyProcessed = y.IsDynamicallyProcessed
				}).ToList()
			}).ToList();

			return clone;
		}
    }
}
