/*
 * Turns hand-history text whose first line starts with "PokerSt" into parsed hand data. Parse
 * moves through the lines in order with one StrokesReader: the header line, the table line, seat
 * lines, blind posts, the hero's cards, street headers and actions, showdown results, then the
 * summary. Street and run-it-twice handlers are registered with OnStartsWith before the action
 * loop, and they fire as that loop moves forward. LightParse reads only the game number, date,
 * room, seats and preflop action types. Both paths share ReadPlayerOnSeat and
 * ReadActionFromReader.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Common;
using ZenreVex.ParseAndProcess.Fluent;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// Nullable results are read with .Value throughout, so input that does not match the expected
	/// layout throws InvalidOperationException rather than returning partial data.
	/// </summary>
	[SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
	public class PokerStarsParser : IHHParser
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CanParse(StringBuilder hh, IList<string> strokes)
		{
			// Only the first line is checked, so strokes must hold at least one line or the
			// indexer throws.
			return strokes[0].StartsWith("PokerSt");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HandParseResult Parse(StringBuilder hh, IList<string> ss)
		{
			var result = new HandParseResult(Rooms.PokerStars, hh);
			// The reader starts on the header line and keeps a reference to result.
			var strokes = new StrokesReader(ss, result);
			//PokerStarsZoomHand #125954461176
			if (strokes.Current.Stroke[11] == 'Z')
			{
				// When character 11 is 'Z', the header is skipped by 16 characters instead of 11
				// before the game number is read.
				result.IsZoom = true;
				strokes.Current.Index += 16;
			}
			else
			{
				strokes.Current.Index += 11;
			}
			result.GameNumber = strokes.Current.Skip(6).ReadLongFromCurrent().Value;
			// Two characters past the game number, a 'T' marks a tournament.
			result.IsTourney = strokes.Current.Skip(2).Current == 'T';
			// A 'Z' at that position is a second zoom marker; a 'T' five characters further on
			// then marks a zoom tournament.
			if (strokes.Current.Current == 'Z')
			{
				result.IsZoom = true;
				if (strokes.Current.Skip(5).Current == 'T')
				{
					result.IsTourney = true;
				}
			}
			else if (strokes.Current.Current == '5')
			{
				throw new InvalidOperationException("5 Card Draw is not supported");
			}
			result.IsOmaha = strokes.Current.ContainsNext("Omaha");
			result.IsCap = strokes.Current.ContainsNext("Cap ");
			result.IsLimit = strokes.Current.ContainsNext("'em Limit");
			if (result.IsTourney.Value)
			{
				result.TournamentInfo = new TournamentInfoParsed();
				// The tournament id is a long read 12 characters further on; .Value throws if no
				// digits follow.
				result.TournamentInfo.TournamentId = strokes.Current.Skip(12).ReadLongFromCurrent().Value;
				if (strokes.Current.ContainsNext("Freeroll"))
				{
					result.TournamentInfo.BuyIn = 0;
					result.TournamentInfo.Rake = 0;
				}
				else
				{
					// With no currency sign, the buy-in defaults to dollars.
					result.TournamentInfo.Currency = (Currencies?) (strokes.Current.Skip(2).ReadCurrencyFromStart() ?? Currencies.Dollar);
					result.TournamentInfo.BuyIn = strokes.Current.ReadDouble();
					// If the buy-in amount is followed by 'F' or " SC", the currency switches to
					// Points.
					if (strokes.Current.Current == 'F' || strokes.Current.Next(" SC"))
					{
						result.TournamentInfo.Currency = Currencies.Points;
					}
					// With amounts 10, 1 and 0.5, two '+' signs give Bounty 1, BuyIn 11 and Rake
					// 0.5; a single "10+1" gives Rake 1 and no bounty.
					if (strokes.Current.SkipSpaces().Current == '+')
					{
						var first = strokes.Current.Skip(1).ReadDouble();
						if (strokes.Current.SkipSpaces().Current == '+')
						{
							result.TournamentInfo.HasBounty = true;
							result.TournamentInfo.Bounty = first;
							result.TournamentInfo.BuyIn += first;
							result.TournamentInfo.Rake = strokes.Current.Skip(1).SkipSpaces().ReadDouble();
						}
						else
						{
							result.TournamentInfo.Rake = first;
						}
					}

				}

				if (strokes.Current.ContainsNext("Match Round"))
				{
					result.TournamentInfo.IsShootout = true;
				}
				// The level's small and big blinds are read after "Level"; the date follows the
				// first '-' and a space.
				strokes.Current.SkipAfter("Level").ReadSBAmount().ReadBBAmount();
				result.DatePlayed = strokes.Current.SkipAfter('-').Skip(1).ReadDateTime("yyyy/MM/dd H:mm:ss");
			}
			else
			{
				// In cash games, the currency sign after '(' sets the currency, defaulting to
				// dollars, and is followed by the small and big blind amounts.
				result.Currency = (Currencies?) (strokes.Current.SkipAfter('(').ReadCurrencyFromStart() ?? Currencies.Dollar);
				result.SBAmount = strokes.Current.ReadDouble();
				result.BBAmount = strokes.Current.ReadDouble();
				// The date is taken after the last '-', because an earlier '-' can appear in the
				// line.
				result.DatePlayed = strokes.Current.SkipTo(strokes.CurrentStroke.LastIndexOf('-')).Skip(1).ReadDateTime("yyyy/MM/dd H:mm:ss");

			}
			if (result.IsLimit.Value)
			{
				// Limit games replace the stated blinds with those LimitHoldemBlindsHelper derives
				// from the big and small blind.
				result.FillBlinds(LimitHoldemBlindsHelper.GetBlinds(result.BBAmount.Value, result.SBAmount.Value));
			}
			// A bracketed timestamp, when it parses, overrides the date read above.
			if (strokes.Current.SkipAfter('[').HasCurrent)
			{
				var datePlayed = strokes.Current.SkipSpaces().ReadDateTime("yyyy/MM/dd H:mm:ss");
				if (datePlayed != null)
				{
					result.DatePlayed = datePlayed.Value;
				}
			}
			// Moves to the table line; "Play Money" there overrides any currency read from the
			// header.
			strokes.Next().Skip(7);
			if (strokes.Current.ContainsNext("Play Money"))
			{
				result.Currency = Currencies.PlayMoney;
			}
			if (result.IsTourney.Value)
			{
				// Tournament table names are split at the space, and the number up to the closing
				// quote becomes TableNumber.
				result.TableName = strokes.Current.ReadUntil(' ');
				result.TableNumber = strokes.Current.Skip(1).ReadUntil('\'').ToInt();
			}
			else
			{
				result.TableName = strokes.Current.ReadUntil('\'');
			}
			// If a second quote follows, the name held an apostrophe, so the next piece is
			// appended with it restored.
			if (strokes.Current.Skip(1).ContainsNext('\''))
			{
				result.TableName += "'" + strokes.Current.ReadUntil('\'');
				strokes.Current.Skip(1);
			}
			result.ButtonSeatNmb = strokes.Current.Skip(1).ReadTableSize().SkipAfter('#').ReadIntFromCurrent().Value;

			// Three-seat tournaments are labelled Spin & Go.
			if (result.TableSize == 3)
			{
				if (result.IsTourney != null && result.IsTourney.Value)
				{
					result.TournamentInfo.UniqueTournamentName = "Spin & Go";
				}
			}
			// The seat lines give the players; a currency found in the header tells
			// ReadPlayerOnSeat that amounts carry a currency sign.
			result.PlayersParseData = strokes.NextStartedWith("Seat ").ToList(x => ReadPlayerOnSeat(x, result.Currency != null));
			strokes.BindPlayers(result.PlayersParseData);

			// If any nickname contains "folded", the summary loop cannot use that word to skip
			// lines.
			bool playerSeatsIsOffset = result.PlayersParseData.Any(x => x.Nickname.Contains("folded"));
			bool smallBlindIsPosted = false, bigBlindIsPosted = false;


			// Blind posts are read up to the first "*** " line; Skip(2) moves past the player name
			// bound to the line.
			foreach (var blindPostStrokeReader in strokes.PlayersStrokesUntil(x => x.Stroke.StartsWith("*** ")))
			{
				blindPostStrokeReader.Skip(2);//posts
				if (blindPostStrokeReader.Reader.Current == 'p')//posts blind
				{
					blindPostStrokeReader.Reader.Skip(6);
					if (blindPostStrokeReader.Reader.Next("the ante"))
					{
						var ante = blindPostStrokeReader.Reader.Skip(9).ReadDouble();
						// The largest ante wins: with antes 10 then 5, Ante stays 10.
						if (result.Ante != null && !(result.Ante < ante)) continue;
						result.Ante = ante;
					}
					else if (!smallBlindIsPosted && blindPostStrokeReader.Reader.Next("small"))
					{
						smallBlindIsPosted = true;
						blindPostStrokeReader.Player.PostedSmallBlind = true;
					}
					else if (!bigBlindIsPosted & smallBlindIsPosted && blindPostStrokeReader.Reader.Next("big"))
					{
						bigBlindIsPosted = true;
						blindPostStrokeReader.Player.PostedBigBlind = true;
					}
					else if (bigBlindIsPosted)
					{
						// In cash games, blinds posted after the regular big blind are flagged as
						// out of queue; "small &" sets both flags.
						if (!result.IsTourney.Value)
							if (blindPostStrokeReader.Reader.Next("small b"))
								blindPostStrokeReader.Player.PostedSmallBlindOutOfQueue = true;
							else if (blindPostStrokeReader.Reader.Next("big b"))
								blindPostStrokeReader.Player.PostedBigBlindOutOfQueue = true;
							else if (blindPostStrokeReader.Reader.Next("small &"))
							{
								blindPostStrokeReader.Player.PostedBigBlindOutOfQueue = true;
								blindPostStrokeReader.Player.PostedSmallBlindOutOfQueue = true;
							}
					}
				}
			}

			// The rebuy scan at the end starts after this saved line index.
			var sdIndex = strokes.Index;
			if (strokes.MoveNext().CurrentStroke.StartsWith("Dealt to"))
			{
				// "Dealt to " is nine characters; the two cards after '[' become the hero's pocket
				// cards.
				var heroName = strokes.Current.Skip(9).ReadPlayer(strokes.PlayersSorted);
				if (heroName != null)
				{
					heroName.PocketCards = new PocketCards(strokes.Current.SkipAfter('[').ReadCard(), strokes.Current.Skip(1).ReadCard());
					heroName.IsHero = true;
					result.HeroName = heroName.Nickname;
				}
			}

			// Actions are added to the preflop street until a street header handler replaces
			// streetData.
			var streetData = new StreetParsedData
			{
				Street = Streets.Preflop
			};

			result.StreetsParseData.Add(streetData);

			// The second-river handler is registered only after the first river line is seen, so
			// the boards are read in order.
			strokes.OnStartsWith("*** FIRST RIVER ***", r =>
			{
				result.ContainsRunItTwice = true;
				result.RunItTwiceFirstBoard = ReadHandRankFromCard(r.Current);
				strokes.OnStartsWith("*** SECOND RIVER ***", r1 =>
				{
					result.RunItTwiceSecondBoard = ReadHandRankFromCard(r1.Current);
				});
			});

			// Flop, turn and river handlers are nested so each street is added only after the one
			// before it; reassigning streetData sends the following actions to the new street.
			strokes.OnStartsWith("*** F", r =>
			{
				streetData = result.AddNextStreet(r.Current.Skip(14).ReadUntil(']').Remove(" "));
				strokes.OnStartsWith("*** T", r1 =>
				{
					streetData = result.AddNextStreet(r1.Current.Skip(14).SkipAfter('[').ReadUntil(']').Remove(" "));
					strokes.OnStartsWith("*** R", r2 =>
					{
						streetData = result.AddNextStreet(r2.Current.Skip(15).SkipAfter('[').ReadUntil(']').Remove(" "));
					});
				});
			});

			bool actionsCompleted = false;
			// The uncalled amount is stored as ReturnedBet on the named player, and later lines
			// are no longer parsed as actions.
			strokes.OnStartsWith("Uncalled bet", r =>
			{
				r.Current.Skip(14).ReadDouble(x =>
				{
					r.Current.Skip(14).ReadPlayer(strokes.PlayersSorted).ReturnedBet = x;
				});
				actionsCompleted = true; //stop parse actions, we have important info already
			});
			// Lines that are not recognised as actions, or that come after parsing has stopped,
			// are checked for "shows" with two cards.
			foreach (var actionReader in strokes.ActionStrokesUntil(x => x.Next("*** SHOW") || x.Next("*** SUM")))
			{
				var actionStart = actionReader.Reader.Index;
				ActionParsedData actionParsedData = null;
				if (!actionsCompleted)
				{
					actionParsedData = ReadActionFromReader(actionReader, result.Currency != null);
					if (actionParsedData != null)
					{
						streetData.AddAction(actionParsedData);
						continue;
					}
				}
				if (actionsCompleted || actionParsedData == null)
				{
					// Action parsing moved the reader, so it is reset to two characters past the
					// start before looking for "shows".
					actionReader.Reader.Index = actionStart + 2;
					if (actionReader.Reader.Next("shows"))
					{
						var card1 = actionReader.Reader.Skip(7).ReadCard();
						var card2 = actionReader.Reader.Skip(1).ReadCard();
						if (card1 != null && card2 != null)
						{
							actionReader.Player.PocketCards = new PocketCards(card1, card2);
							actionsCompleted = true;
						}
					}
				}
			}
			// In tournaments, showdown lines give finishing places, prizes, the winner and
			// bounties.
			if (strokes.Current.Stroke.StartsWith("*** SHOW"))
			{
				foreach (var readString in strokes.MoveNext().PlayersStrokesUntil(x => x.Next("*** SUM")))
				{
					readString.Skip(1);//[
					if (result.IsTourney.Value)
					{
						if (readString.Reader.Next("fin"))
						{
							readString.Reader.Skip(27);
							readString.ReadTournamentPlace();
							readString.Reader.Skip(3).SkipAfter('d');
							if (readString.Reader.HasCurrent) readString.ReadPrize();
						}
						else if (readString.Reader.Next("wins the tournament"))
						{
							// The winner is given place 1 and marked as having left the
							// tournament.
							readString.Player.TournamentInfo.Place = 1;
							readString.Player.TournamentInfo.LeftTournament = true;
							readString.Reader.SkipAfter("ives");
							if (readString.Reader.HasCurrent) readString.ReadPrize();
						}
						else if (readString.Reader.Next("wins the"))
						{
							if (readString.Reader.ContainsNext("bounty for eliminating"))
							{
								readString.Skip(9).ReadBounty();

							}
						}
						else if (readString.Reader.Next("wins ") && readString.Reader.ContainsNext("for eliminating"))
						{
							readString.Skip(4).ReadBounty();
						}
					}
				}
			}
			var hasPots = false;
			// The summary gives the rake and then the seat lines, which hold the winnings and the
			// shown or mucked cards.
			if (strokes.Current.Stroke.StartsWith("*** SUM"))
			{
				strokes.Next().ReadRakeAfter("Rake ");

				foreach (var str in strokes.SkipUntil(x => x.StartsWith("Seat ")).StartedWith("Seat "))
				{
					// Seat lines containing "folded" are skipped unless a nickname contains that
					// word.
					if (!playerSeatsIsOffset && str.Stroke.Contains("folded")) continue;
					str.Skip(5).SkipAfter(':').Skip(1);
					var seat = str.ReadPlayer(strokes.PlayersSorted);
					if (seat != null)
					{
						str.Skip(1);
						var index = str.Index;
						// The index is saved so the reader can rewind between the "ected ",
						// "showed" and "mucked" searches.
						if (str.SkipAfter("ected ").HasCurrent)
						{
							seat.PotWonAtSd += str.ReadDouble();
							hasPots = true;
						}
						else
						{
							str.Index = index;
							if (str.SkipAfter("showed").HasCurrent)
							{
								// Shown cards fill PocketCards only when they are not already
								// known from earlier lines.
								seat.PocketCards = seat.PocketCards ?? PocketCards.FromCards(str.Skip(2).ReadCard(), str.Skip(1).ReadCard());
								str.Index = index;
								if (str.SkipAfter("and won ").HasCurrent)
								{
									hasPots = true;
									seat.PotWonAtSd += str.ReadDouble();
									// In run-it-twice hands, a second ", and won" amount is added
									// to the first.
									if (result.ContainsRunItTwice == true && str.SkipAfter(", and won").HasCurrent)
									{
										seat.PotWonAtSd += str.ReadDouble();
									}
								}

							}
							else
							{
								str.Index = index;
								if (str.SkipAfter("mucked").HasCurrent)
								{
									seat.PocketCards = seat.PocketCards ?? PocketCards.FromCards(str.Skip(2).ReadCard(), str.Skip(1).ReadCard());
								}
							}
						}
					}
				}
			}
			if (!hasPots)
			{
				// A hand with no collected or won amount is rejected as incomplete.
				throw new InvalidOperationException("Hand History is incomplete");
			}
			if (result.IsTourney != null && result.IsTourney.Value)
			{
				// The raw lines after sdIndex are searched for rebuys.
				for (int i = sdIndex + 1; i < ss.Count; i++)
				{
					if (ss[i].Contains("re-buys and receives "))
					{
						var stroke = new StringReader(ss[i]);
						var player = stroke.ReadPlayer(strokes);
						if (player != null)
						{
							player.TournamentInfo.DidRebuy = true;
							player.TournamentInfo.RebuyAmount = stroke.Skip("re-buys and receives ".Length).SkipAfter("for").ReadDouble();
							// A 0.01 tolerance absorbs rounding: with BuyInWithRake 11, a rebuy of
							// 22 is above 11.01 and is flagged as a double rebuy.
							if (player.TournamentInfo.RebuyAmount.Value > result.TournamentInfo.BuyInWithRake + 0.01)
							{
								player.TournamentInfo.DidDoubleRebuy = true;
							}
						}

					}
				}
			}
			result.CheckPlanetConverter();
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HandLightParseResult LightParse(StringBuilder hh, IList<string> ss)
		{
			var result = new HandLightParseResult(Rooms.PokerStars, hh);
			var strokes = new StrokesReader(ss);
			//PokerStarsZoomHand #125954461176
			result.GameNumber = strokes.Current.Skip(11).SkipAfter('#').ReadLong().Value;
			// A currency character after the first '/' makes the seat and action amounts be read
			// with currency.
			var hasCurrency = strokes.Current.SkipAfter('/').Current.IsCurrencyChar();
			// The date starts two characters after the last '-'.
			result.DatePlayed = strokes.Current.SkipTo(strokes.Current.Stroke.LastIndexOf('-') + 2).ReadDateTime("yyyy/MM/dd H:mm:ss");
			if (strokes.Current.SkipAfter('[').HasCurrent)
			{
				var datePlayed = strokes.Current.SkipSpaces().ReadDateTime("yyyy/MM/dd H:mm:ss");
				if (datePlayed != null)
				{
					result.DatePlayed = datePlayed.Value;
				}
			}

			string roomAbbreviation = null;
			// The table name up to '_' is taken as a room abbreviation; when it is under six
			// characters and recognised, it sets Room and the format stays PokerStars.
			strokes.Next().SkipAfter('\'').ReadUntil('_', out roomAbbreviation);
			if (roomAbbreviation != null && roomAbbreviation.Length < 6 && roomAbbreviation.IsRoomAbbreviation())
			{
				result.Room = roomAbbreviation.RoomFromAbbreviation();
				result.HhFormatRoom = Rooms.PokerStars;
			}

			var playerDatas = strokes.NextStartedWith("Seat ").ToList(x => ReadPlayerOnSeat(x, hasCurrency, false));
			strokes.BindPlayers(playerDatas);

			string bbPlayerNickname = null;
			// Stops at the first line containing "small" whose player is followed eight characters
			// later by "small", and stores that nickname.
			foreach (var str in strokes.NextStrokesUntil(x => x.Stroke.StartsWith("*** ")))
			{
				if (str.ContainsNext("small"))
				{
					var player = str.ReadPlayer(strokes);
					if (player != null && str.Skip(8).Next("small"))
					{
						bbPlayerNickname = player.Nickname;
						break;
					}
				}
			}
			// Only action types are read, with amounts left alone, from after the hole-cards
			// header up to the next "*** " line.
			result.PlayersParseData = ParseHhHelper.GetPlayerLightParseData(
					strokes
							.SkipAfter(x => x.StartsWith("*** HO"))
							.ActionStrokesUntil(x => x.Next("*** "))
							.Select(x => ReadActionFromReader(x, hasCurrency, false)).NotNull().ToList(),
				bbPlayerNickname
				);
			return result;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public PlayerParsedData ReadPlayerOnSeat(StringReader reader, bool hasCurrency, bool readStacksize = true)
		{
			int bracket;
			var result = new PlayerParsedData();
			result.SeatNmb = reader.Skip(5).ReadInt().Value;
			// The search for '(' starts ten characters before the end; if the bracket is followed
			// by 'm', the search moves to an earlier '(' so the nickname ends before it.
			bracket = reader.Stroke.LastIndexOf('(', reader.Stroke.Length - 10);
			if (reader.Stroke[bracket + 1] == 'm')
			{
				bracket = reader.Stroke.LastIndexOf('(', bracket - 10);
			}
			// The nickname runs from two characters past the seat number up to the character
			// before the chosen bracket, trimmed.
			result.Nickname = reader.Skip(2).ReadUntil(bracket - 1).Trim();
			if(readStacksize)
				result.Stacksize = reader.Skip(2).ReadDouble();

			// "out" or "is s" after the stack marks the player as sitting out.
			if (reader.Skip(10).ContainsNext("out") || reader.ContainsNext("is s"))
			{
				result.IsSittingOut = true;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ReadHandRankFromCard(StringReader reader)
		{
			// Joins the first two bracketed groups after 16 characters and removes spaces, so "[Ah
			// Kd 2c] [7s]" gives "AhKd2c7s".
			return (reader.Skip(16).SkipAfter('[').ReadUntil(']') + reader.SkipAfter('[').ReadUntil(']')).Remove(" ");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private ActionParsedData ReadActionFromReader(ActionStrokeReader readerLocal, bool hasCurrency, bool resetBetSize = true)
		{
			// Returns null when the characters after the player name match no action type, so
			// callers can treat the line as something else.
			readerLocal.Action.Type = ParseHhHelper.ReadActionTypeByChars(readerLocal.Reader.Skip(2));
			if (!readerLocal.Action.Type.HasValue)
			{
				return null;
			}
			if (resetBetSize)
			{
				if (readerLocal.Action.Type == ActionTypes.Raise)
				{
					// Raise amounts are read after the 'o' of the raise text; other non-fold,
					// non-check actions read the amount one character on.
					readerLocal.Action.Amount = readerLocal.Reader.SkipAfter('o').Skip(1).ReadDouble();
				}
				else if (!readerLocal.Action.Type.Value.IsFoldOrCheck())
				{
					readerLocal.Action.Amount = readerLocal.Reader.Skip(1).ReadDouble();
				}
			}
			readerLocal.Action.IsAllin = readerLocal.Reader.Next(" and is");
			return readerLocal.Action;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IHHParser Clone()
		{
			// The parser holds no state, so a new instance serves as a clone.
			return new PokerStarsParser();
		}
    }
}
