/*
 * Parses one XML hand history into a full HandParseResult (Parse) or a small per-player preflop
 * summary (LightParse). Both first copy the text into Hh and run PrepareHh, so the text becomes a
 * single XML document. Parse fills Result and m_PlayersByName in a fixed order: header data, then
 * players, then hole cards, then streets, then blinds, then cleanup. GetPlayer and the predicate
 * helpers read that shared state, so they are only valid during or after the matching Parse call.
 * A parser instance holds per-hand state, which is why Clone hands out a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	public class IPokerParser : IHHParser
    {
        public string Hh { get; set; }

        /// <summary>
        /// State of the hand being parsed, replaced at the start of each Parse call.
        /// </summary>
        private HandParseResult Result;

        private List<PlayerParsedData> Players => Result.PlayersParseData;
        /// <summary>
        /// Nickname lookup used by GetPlayer, rebuilt for each hand; a duplicate name in the
        /// players list makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, PlayerParsedData> m_PlayersByName; 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CanParse(StringBuilder hh, IList<string> strokes)
        {
            // Hh is cached here as well, so a later Parse or LightParse call re-reads it from its
            // own argument anyway.
            Hh = hh.ToString();
            return Hh.StartsWith("<");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HandParseResult Parse(StringBuilder hh, IList<string> strokes)
        {
	        // Result must be assigned before anything else, because Players and the predicate
	        // helpers read through it.
	        Result = new HandParseResult(Rooms.IPoker, hh);
	        Hh = hh.ToString();
			PrepareHh();

			// The document element must be named root; general and game may sit directly under it
			// or inside a session element.
			XElement data = XDocument.Parse(Hh).Element("root");
			XElement general = data.Element("general") ?? data.Element("session").Element("general");
			string gameType = general.Element("gametype").Value;
			Result.ClientVersion = general.Element("client_version")?.Value;

			// Omaha hands stop here, with only the game kind and client version filled in.
			Result.IsOmaha = gameType.StartsWith("Omaha");
			if (Result.IsOmaha == true)
				return Result;

			Result.IsLimit = gameType.StartsWith("Holdem L");
			Result.IsPotLimit = gameType.Contains("PL");
			Result.IsTourney = general.Element("tournamentcurrency") != null;

			Result.HeroName = general.Element("nickname").Value;
			Result.TableSize = null;

			XElement game = data.Element("game") ?? data.Element("session").Element("game");
			Result.GameNumber = Convert.ToInt64(game.Attribute("gamecode").Value);
	        Result.TableName = general.Element("tablename").Value;

	        // A "(Fun)" table name overrides tablecurrency; an unknown or missing currency code
	        // leaves Currency unset.
	        if (Result.TableName.Contains("(Fun)"))
	        {
		        Result.Currency = Currencies.PlayMoney;
	        }
	        else
	        {
				switch (general.Element("tablecurrency")?.Value)
				{
					case "EUR": Result.Currency = Currencies.Euro; break;
					case "USD": Result.Currency = Currencies.Dollar; break;
					case "GBP": Result.Currency = Currencies.Pound; break;
				}
	        }

	        if (Result.IsTourney == true)
	        {
				var buyIn = general.Element("buyin").Value;
				// A "Token" buy-in is replaced by totalbuyin, so the amount, the rake and the
				// first-character currency are all read from one string.
				if (buyIn == "Token")			//For tickets. As IPoker tournament can be paid for tickets and real money
					buyIn = general.Element("totalbuyin").Value;

				Result.TournamentInfo = new TournamentInfoParsed
				{
					BuyIn = buyIn.ReadDouble(),
					Rake = buyIn.ReadDouble("+"),
					Currency = buyIn.Substring(0, 1).ReadCurrency(),
					IsDoubleOrNothing = (Result.TableName.Contains("Double Or Nothing") || Result.TableName.Contains("Double Up")),
					SpeedType = (Result.TableName.Contains("Turbo") ? TournamentSpeedTypes.Turbo : null)
				};
			}

			//Split to Speed Zoom etc
			if (Result.TableName.Contains(","))
			{
				// Tournament names keep the text after the last comma and cash names keep the text
				// before the first comma; names without a comma are cut at the first space. A
				// tournament name must reduce to digits here, because it is parsed as the
				// tournament id just below.
				if (Result.IsTourney == true)
					Result.TableName = Result.TableName.FromLastToEnd(",").Trim();
				else
					Result.TableName = Result.TableName.Substring(0, Result.TableName.IndexOf(",", StringComparison.Ordinal)).Trim();
			}
			else if (Result.TableName.Contains(" "))
			{
				Result.TableName = Result.TableName.Substring(0, Result.TableName.IndexOf(" ", StringComparison.Ordinal));
			}

			if (Result.IsTourney == true)
				Result.TournamentInfo.TournamentId = Int64.Parse(Result.TableName);

			Result.IsZoom = Result.TableName.StartsWith("Speed");

	        // From here on, general refers to the game's own general element, which holds the
	        // start date and the players.
	        general = game.Element("general");
	        string timeZoneAsString = null;
	        // A missing startdate falls back to the local current time instead of failing.
	        Result.DatePlayed = general.Element("startdate") != null ? ParseDate(general.Element("startdate").Value, out timeZoneAsString) : DateTime.Now;

	        if (Result.DatePlayed != null)
	        {
		        if (ConfigCustomOptions.I.IPokerAmountWonExcludesReturnedBetStartDate is DateTime start)
		        {
			        // False only when the hand date falls inside the configured window [start,
			        // end], where a missing end means no upper bound; it is true in every other
			        // case.
			        Result.PotWonIncludesReturnedBet = !(start <= Result.DatePlayed.Value
			                                           && Result.DatePlayed.Value <= ConfigCustomOptions.I.IPokerAmountWonExcludesReturnedBetEndDate.GetValueOrDefault(DateTime.MaxValue));
		        }
		        else
		        {
			        Result.PotWonIncludesReturnedBet = true;
				}
	        }
	        else
	        {
				Result.PotWonIncludesReturnedBet = true;
			}

			//Players
			XElement players = general.Element("players");
	        Result.PlayersParseData = new List<PlayerParsedData>();
	        m_PlayersByName = new Dictionary<string, PlayerParsedData>();
			bool hasHero = false;

	        foreach (var player in players.Elements("player"))
	        {
				// For cash games every seat starts out marked sitting out; the preflop actions and
				// cards below clear the flag. Once the sitting-out pass has run, only the flagged
				// seats are removed.
				var playerParsedData = new PlayerParsedData
				{
					IsSittingOut = !Result.IsTourney
				};		//IsSittingOut - Standart for ipoker
				Players.Add(playerParsedData);

				foreach (var playerAttr in player.Attributes())
				{
					switch (playerAttr.Name.ToString())
					{
						case "seat": {playerParsedData.SeatNmb = playerAttr.Value.ToInt();} break;
						case "name":
							playerParsedData.Nickname = playerAttr.Value.Trim();
							m_PlayersByName.Add(playerParsedData.Nickname, playerParsedData);
							// The hero is matched by exact nickname after trimming.
							if (playerParsedData.Nickname == Result.HeroName)
							{
								hasHero = true;
								playerParsedData.IsHero = true;
							}
							break;
						case "chips": {playerParsedData.Stacksize = playerAttr.Value.ReadDouble();} break;
							//for tournaments
						case "win":
						{
							// The win attribute adds to any amount already present rather than
							// replacing it.
							playerParsedData.PotWonAtSd = playerParsedData.PotWonAtSd + playerAttr.Value.ReadDouble();
							break;
						}
						case "dealer":
						{
							if (playerAttr.Value == "1")
								Result.ButtonSeatNmb = player.Attributes().First(x => x.Name.ToString() == "seat").Value.ToInt();
							break;
						}
					}
				}
			}

	        // If the nickname is not seated, the hand is treated as viewed by a spectator.
	        if (!hasHero)
				Result.HeroName = null;		//Spectator

			var rounds = game.Elements("round").ToList();

			// Round numbers map to streets: 0 holds blinds and antes, 1 is preflop, and 2 to 4 are
			// flop, turn and river. Parse requires round 1 to exist.
			XElement preflopRound = FindRound(rounds, "1");
			foreach (var preflopAction in preflopRound.Elements("action"))
			{
			    // Acting preflop proves the player was dealt in. GetPlayer throws if the action
			    // names someone missing from the players list.
			    GetPlayer(preflopAction).IsSittingOut = false;
			}
			foreach (var holeCards in preflopRound.Elements("cards"))
	        {
		         var playerData = GetPlayer(holeCards);
		         playerData.IsSittingOut = false;

			     // Values starting with X or [ are treated as unknown cards and leave PocketCards
			     // untouched.
			     if (!holeCards.Value.StartsWith("X") && !holeCards.Value.StartsWith("["))
			     {
					 PocketCards cards = null;
				     try
				     {
						 string cardString = ConvertCards(holeCards.Value);
						 if (cardString != null)
							 cards = new PocketCards(cardString);
					 }
				     catch 
				     {
 						 // Card strings that fail conversion are stored as null, so the hand still
 						 // parses without those cards.
 						 cards = null;
				     }

				     playerData.PocketCards = cards;
			     }
	        }

	        Result.StreetsParseData = new List<StreetParsedData>();
            var preflopStreet = new StreetParsedData {Street = Streets.Preflop, Actions = ParseActions(preflopRound, Streets.Preflop).ToList()};
            Result.StreetsParseData.Add(preflopStreet);

	        // Evaluated before later streets are added, so only preflop actions count toward the
	        // hero-activity check.
	        var hasHeroActions = Result.HeroName != null && preflopStreet.Actions.Any(IsHeroAction);

	        string board = null;
	        XElement flopRound = FindRound(rounds, "2");
	        StreetParsedData street = null;
	        if (flopRound != null)
	        {
		        // Each street's Board carries the cards of the earlier streets plus its own. A
		        // turn is therefore only chained onto the flop board when a flop round was parsed
		        // first.
		        Result.StreetsParseData.Add(street = ParseStreet(flopRound, Streets.Flop, board));
		        board = street.Board;
	        }

	        XElement turnRound = FindRound(rounds, "3");
	        if (turnRound != null)
	        {
		        Result.StreetsParseData.Add(street = ParseStreet(turnRound, Streets.Turn, board));
		        board = street.Board;
	        }
	        XElement riverRound = FindRound(rounds, "4");
	        if (riverRound != null)
	        {
		        Result.StreetsParseData.Add(ParseStreet(riverRound, Streets.River, board));
	        }

	        bool multipleBigBlinds = false;
	        bool posted1BB = false;
	        bool heroIsAlive = false;
	        // Blind and ante postings in round 0 decide the posted flags and the stake amounts.
	        // The first matching posting sets each amount, and later ones leave it as is.
	        foreach (var action in FindRound(rounds, "0").Elements("action"))
	        {
		        string type = action.Attribute("type").Value;
		        if (!heroIsAlive && action.Attribute("player").Value == Result.HeroName)
			        heroIsAlive = true;

		        if (Result.Ante == null && type == "15")
		        {
			        Result.Ante = action.Attribute("sum").Value.ReadDouble(0);
		        }
		        else if (type == "1")
		        {
			        GetPlayer(action).PostedSmallBlind = true;
			        if (Result.SBAmount == null)
						Result.SBAmount = action.Attribute("sum").Value.ReadDouble(0);
		        }
				else if (type == "2")
		        {
			        if (posted1BB)
				        multipleBigBlinds = true;
			        posted1BB = true;

					var playerData = GetPlayer(action);
					playerData.PostedBigBlind = true;
					if (Result.BBAmount == null)
						Result.BBAmount = action.Attribute("sum").Value.ReadDouble(0);

					// A big-blind posting equal to SB plus BB is treated as a dead post out of
					// turn. For example, SB 0.5 and BB 1 with a sum of 1.5 clears both normal
					// blind flags and sets both out-of-queue flags.
					if (Result.SBAmount > 0 && Result.BBAmount > 0)
					{
						double winSum = action.Attribute("sum").Value.ReadDouble();
						if (winSum.IsAlmostEqual((Result.SBAmount + Result.BBAmount) ?? 0))
						{
							playerData.PostedBigBlindOutOfQueue = true;
							playerData.PostedSmallBlindOutOfQueue = true;

							playerData.PostedBigBlind = false;
							playerData.PostedSmallBlind = false;
						}
					}
			    }
	        }

			if (Result.IsTourney == false)
			{
				// This must run before GetPlayerOnBigBlind, because that method counts seats by
				// list position and expects only dealt-in players in the list.
				Players.RemoveAll(IsSittingOutPlayer);
			}

			if (multipleBigBlinds)	//Now looking for player out of queue
	        {
		        // With several big-blind posters, only the player two positions after the button
		        // keeps the normal big-blind flag.
		        var playerOnBB = GetPlayerOnBigBlind();

		        Players.Where(x => x.PostedBigBlind == true && x != playerOnBB).ForEach(x =>
		        {
					x.PostedBigBlindOutOfQueue = true;

					x.PostedBigBlind = false;
					x.PostedSmallBlind = false;
				});
	        }

			//Consider hero data as parsed only if hero made some action
	        Result.HeroName = heroIsAlive || hasHeroActions ? Result.HeroName : null;

            return Result;
        }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HandLightParseResult LightParse(StringBuilder hh, IList<string> strokes)
        {
	        Hh = hh.ToString();
	        var handData = new HandLightParseResult {HH = hh, Room = Rooms.IPoker};
	        PrepareHh();

	        // The game number is cut from the raw text rather than read from XML, so this path
	        // never parses the whole document.
	        handData.GameNumber = Convert.ToInt64(Hh.BetweenFirstAndNext(@"gamecode=""", @""""));
	        if (handData.GameNumber == 0)
		        throw new InvalidDataException("GameNumber == 0");

			var playerNameToPlayerData = new Dictionary<string, PlayerLightParseData>();

	        string timeZoneAsString = null;
	        // The search for startdate begins at the first game element, skipping any
	        // session-level dates before it.
	        string startDate = Hh.BetweenFirstAndNext("<startdate>", "</", Hh.IndexOf("<game ", StringComparison.Ordinal));
	        handData.DatePlayed = string.IsNullOrWhiteSpace(startDate) ? DateTime.Now : ParseDate(startDate, out timeZoneAsString);

	        string heroName = null;
			// The player posting type 1 is stored as heroName; that player is excluded from the
			// limp checks below.
			foreach (var action in XDocument.Parse(Hh.BetweenFirstAndNext(@"<round no=""0"">", "</round>").PackIntoRootNode()).Root.Elements("action"))
			{
				if (action.Attribute("type").Value == "1")//Small blind
				{
					heroName = action.Attribute("player").Value;
					break;
				}
			}

			bool wasPfr = false;
			XDocument round = XDocument.Parse(Hh.BetweenFirstAndNext(@"<round no=""1"">", "</round>").PackIntoRootNode());
			// Each player's opportunity and limp flags come only from their first preflop action;
			// later actions can only set DidPfr. All-in actions have a null Type and count as a
			// VPIP, not a limp.
			foreach (var action in ParseActions(round.Root, Streets.Preflop).NotNull())
			{
				PlayerLightParseData player = null;
				if (!playerNameToPlayerData.TryGetValue(action.Nickname, out player))
					playerNameToPlayerData.Add(action.Nickname, player = new PlayerLightParseData
					{
						Nickname = action.Nickname,
						HadVpipOpp = true,
						HadLimpOpp = wasPfr == false && action.Nickname != heroName,
						DidLimp = action.Type == ActionTypes.Call && wasPfr == false && action.Nickname != heroName,
						DidVpip = action.Type != ActionTypes.Fold && action.Type != ActionTypes.Check,
					});

				player.DidPfr = player.DidPfr || action.Type == ActionTypes.Raise;
				// After the first raise, players who have not acted yet get no limp opportunity.
				if (action.Type == ActionTypes.Raise)
					wasPfr = true;
			}

			handData.PlayersParseData = playerNameToPlayerData.Values.ToList();

            return handData;
        }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void PrepareHh()
        {
	        // The closing session tag is appended if it is missing, so that XDocument.Parse sees a
	        // well-formed session element.
	        if (Hh.Contains("<session"))
	        {
		        if (!Hh.Contains("</session>"))
			        Hh += "</session>";
	        }

	        if (Hh.StartsWith("<?"))
	        {
		        Hh = Hh.Remove(0, Hh.IndexOf(">", StringComparison.Ordinal) + 1);     //Если есть строчка: "<?xml version="1.0" encoding="UTF-8"?><hands>" - нужно удалить первый таг что бы наш парсинг не вывалился с ошибкой
		        Hh = Hh.PackIntoRootNode();
	        }
        }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private DateTime ParseDate(string dateAsString, out string timeZoneAsString)
	    {
		    // The formats are tried in order and the first success wins; the out parameter ends up
		    // holding the format string of the last attempt. Any date matching none of them aborts
		    // the parse, with the whole hand history included in the message.
		    if (!(DateTime.TryParseExact(dateAsString, timeZoneAsString = "yyyy-MM-dd H:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var datePlayedOut)
		        || DateTime.TryParseExact(dateAsString, timeZoneAsString = "dd-MMM-yyyy H:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out datePlayedOut)
		        || DateTime.TryParseExact(dateAsString, timeZoneAsString = "dd/MM/yyyy H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out datePlayedOut)
		        || DateTime.TryParseExact(dateAsString, timeZoneAsString = "yyyy/MM/dd H:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out datePlayedOut)))
			    throw new InvalidDataException($"Can't parse datetime \"{dateAsString}\", \n{Hh}");

			return datePlayedOut;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private PlayerParsedData GetPlayerOnBigBlind()
            {
	            int bbPlayerIndex;

	            // Heads-up, the big blind is the non-button player, because the button posts the
	            // small blind.
	            if (Players.Count == 2)
		            return Players.First(IsNotAtButton);

		        // Example: with six players and the button at index 5, 5 + 2 = 7 wraps to 1. If no
		        // seat matches the button, the index depends on IndexOf returning a negative
		        // value.
		        bbPlayerIndex = Players.IndexOf(IsAtButton) + 2; //Сдвигаемся вправо от батона, до сидящего с ББ
				if (bbPlayerIndex >= Players.Count)
					bbPlayerIndex -= Players.Count;

		        return Players[bbPlayerIndex];
			}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private string ConvertCards(string cardsString)
        {
	        // Each token is suit then rank, and is turned into rank then lowercase suit; a second
	        // character of '1' marks a ten. For example, "HA S10" becomes "Ah" and "Ts", joined by
	        // AggregateToStr.
	        return cardsString.Trim().Split(new []{' '}).Select(x => x[1] != '1' ? x[1] + x[0].ToString(CultureInfo.InvariantCulture).ToLower() : "T" + x[0].ToString(CultureInfo.InvariantCulture).ToLower()).AggregateToStr();
        }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private PlayerParsedData GetPlayer(XElement action)
	    {
		    return m_PlayersByName[action.Attribute("player").Value];
	    }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private ActionTypes? ParseActionType(XElement action, out bool isAllin)
		{
			return ReadActionType(action.Attribute("type").Value, out isAllin);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private ActionTypes? ReadActionType(string actionType, out bool isAllin)
		{
			isAllin = false;
			// Any code not listed here throws, so an unfamiliar action stops the whole hand.
			if (actionType == "23")										//23 - is bet after straddle. There is no such action as straddle in IPoker and NL rules
				return ActionTypes.Raise;
			if (actionType == "0" || actionType == "9")					//9 - when player get's busted in tournaments
				return ActionTypes.Fold;
			if (actionType == "3")
				return ActionTypes.Call;
			if (actionType == "4")
				return ActionTypes.Check;
			if (actionType == "5")
				return ActionTypes.Bet;
			if (actionType == "7")
			{
				// All-in actions carry no action type, only the IsAllin flag.
				isAllin = true;
				return null;    //All in
			}
			throw new InvalidDataException($"Unknown action type \"{actionType}\" in Ipoker's handhistory\n");
		}

	    private IEnumerable<ActionParsedData> ParseActions(XElement round, Streets street)
        {
	        // Actions are reordered by their numeric no attribute, so document order does not
	        // matter. The result is lazy, which is why callers either materialise it with ToList
	        // or filter it.
	        return round.Elements("action").ToList().SortBy(x => Convert.ToInt32(x.Attribute("no").Value)).Select(x =>
	        {
		        var isAllin = false;
		        return new ActionParsedData
		        {
			        Nickname = x.Attribute("player").Value,
			        Type = ParseActionType(x, out isAllin),
			        Amount = x.Attribute("sum").Value.ReadDouble(),
			        Street = street,
			        IsAllin = isAllin
		        };
	        });
        }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private string ReadRoundCards(XElement round)
        {
	        return ConvertCards(round.Element("cards").Value);
        }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private XElement FindRound(IEnumerable<XElement> elements, string no)
	    {
		    return elements.FirstOrDefault(x => x.Attribute("no").Value == no);
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private StreetParsedData ParseStreet(XElement round,  Streets street, string board = null)
	    {
		    // Only the cards of this round are read; the running board passed in by Parse is put
		    // in front of them.
		    var cards = ReadRoundCards(round).GetCards();
			return new StreetParsedData
			{
				Street = street,
				Actions = ParseActions(round, street).ToList(),
				Board = board + cards.Select(y => y.Abbreviation).AggregateToStr()
			};
	    }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IHHParser Clone()
        {
	        // A new instance is needed because Hh, Result and m_PlayersByName are per-hand state.
	        return new IPokerParser();
        }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private bool IsHeroAction(ActionParsedData y)
	    {
		    return y.Nickname == Result.HeroName;
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private bool IsSittingOutPlayer(PlayerParsedData x)
	    {
		    // An explicit flag decides the result. Without one, a player is dropped only if they
		    // posted no big blind and took no action on any parsed street.
		    if (x.IsSittingOut.HasValue)
			    return x.IsSittingOut.Value;

		    if (x.PostedBigBlind == false)
			    return !Result.StreetsParseData.SelectMany(y => y.Actions).Any(y => y.Nickname == x.Nickname);

		    return false;
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private bool IsNotAtButton(PlayerParsedData x)
	    {
		    // When no button seat is known, every player counts as not at the button.
		    return x.SeatNmb != Result.ButtonSeatNmb || Result.ButtonSeatNmb.HasValue == false;
	    }

	    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	    private bool IsAtButton(PlayerParsedData x)
	    {
		    return x.SeatNmb == Result.ButtonSeatNmb && Result.ButtonSeatNmb.HasValue;
		}
    }
}
