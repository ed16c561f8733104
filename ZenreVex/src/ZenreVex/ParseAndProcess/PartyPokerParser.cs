/*
 * Turns one PartyPoker text hand history, given as a StringBuilder plus its split lines, into a
 * full HandParseResult or a lighter HandLightParseResult. Parse moves a StrokesReader cursor down
 * the lines in a fixed order: header, table line, button and table size, seats, blind and ante
 * posts up to "** Dealing", the hero's cards, then every remaining line as an action, showdown,
 * win or tournament finish. Deal lines are handled by OnStartsWith callbacks that reassign a
 * shared streetData variable, so actions go to the street dealt last. ReadAction and
 * GetCardsSectionPart serve both parse paths, and IsDynamic is passed on by Clone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Common;
using ZenreVex.Config;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	public partial class PartyPokerParser : IHHParser
	{
		/// <summary>
		/// "dd" needs a two-digit day and "d" also takes one digit, so each date string is tried
		/// against both formats.
		/// </summary>
		public const string DateFormat = "dddd, MMMM dd, HH:mm:ss yyyy";
		public const string DateFormat1 = "dddd, MMMM d, HH:mm:ss yyyy";

		public bool IsDynamic { get; set; }

		public bool CanParse(StringBuilder hh, IList<string> strokes)
		{
			// The banner may be on the first or the second line, so both are checked; this indexes
			// strokes[1].
			return strokes[0].StartsWith("***** Hand History for G") || strokes[1].StartsWith("***** Hand History for G");
		}

		public HandParseResult Parse(StringBuilder hh, IList<string> ss)
		{			
			HandParseResult result = new HandParseResult(Rooms.PartyPoker, hh);
			
			StrokesReader strokes = new StrokesReader(ss, result);

			// Skips 18 characters of the banner before searching for "for Game ".
			strokes.Current.Skip(18).SkipAfter("for Game ").ReadGameNumber();
			strokes.Next().ReadCurrency();
			if (strokes.Current.ContainsNext("Trny:", 50))
			{
				result.IsTourney = true;
				strokes.Current.SkipAfter("Trny:").ReadTournamentId();
			}
			result.IsLimit = strokes.Current.ContainsNext("FL Texas", 30);
			result.IsPotLimit = strokes.Current.ContainsNext("PL Texas", 30);
			result.IsOmaha = strokes.Current.ContainsNext("Omaha", 30);
			result.IsZoom = strokes.Current.ContainsNext("fastforward", 40);

			// A "Buy-in" within the first 50 characters also marks the hand as a tournament, even
			// when no "Trny:" id was found.
			if (strokes.Current.Stroke.IndexOf("Buy-in", 0, 50) != -1)
			{
				strokes.Current.SkipTo(5).SkipAfter('\'').SkipAfter(' ').ReadTournamentCurrency().ReadBuyin();
				result.IsTourney = true;
			}
			// The date follows the last hyphen on the line; Skip(2) passes the hyphen and the
			// space after it.
			strokes.Current.SkipTo(strokes.CurrentStroke.LastIndexOf("-", StringComparison.Ordinal)).Skip(2);
			{
				DateTime dateParsed;
				// Joins the text before the first ':' with the next seven characters and then four
				// characters read after the following space; the token between the time and the
				// year is dropped, so the string can match DateFormat.
				string date = strokes.Current.ReadUntil(':') + strokes.Current.ReadNext(7)
					+ strokes.Current.SkipAfter(' ').SkipSpaces().ReadNext(4);
				
				// If neither format matches, DatePlayed stays unset and parsing goes on.
				if (DateTime.TryParseExact(date, DateFormat,
					CultureInfo.InvariantCulture, DateTimeStyles.None, out dateParsed)
					|| DateTime.TryParseExact(date, DateFormat1,
						CultureInfo.InvariantCulture, DateTimeStyles.None, out dateParsed))
				{
					result.DatePlayed = dateParsed;
				}
			}
			strokes.Skip(1);

			if (result.IsTourney == true)
			{
				result.TournamentInfo.IsDoubleOrNothing = strokes.Current.Stroke.Contains("Double or Nothing");
				
				result.TournamentInfo.UniqueTournamentName = ConfigFeaturedTournaments.FeaturedTournamentsNames(Rooms.PartyPoker)
					.FirstOrDefault(x => strokes.Current.Stroke.Contains(x));
				
				if (strokes.Current.ContainsNext("Turbo"))
				{
					result.TournamentInfo.SpeedType = TournamentSpeedTypes.Turbo;
				}
				// On a tournament table line the name is read after ')' and the table number after
				// '#'.
				strokes.Current.Skip(6).ReadTableNameAfter(')').SkipAfter('#').ReadTableNumber();
				//Fix for bad stroke reading when table num like Pokadot.503
				if (result.TableName.Contains('.'))
				{
					// Each '.' that is followed by a non-digit becomes ':', so "Name.x" becomes
					// "Name:x". The loop stops one short of the end so that i + 1 stays in range,
					// and a trailing '.' is left as it is. Remove followed by Insert keeps the
					// length the same, so the index stays valid.
					for (int i = 0; i < result.TableName.Length - 1; i++)
					{
						if (result.TableName[i] == '.' && !result.TableName[i + 1].IsDigit())
						{
							result.TableName = result.TableName.Remove(i, 1).Insert(i, ":");
						}
					}
				}
				// A new reader over the original second line reads the header blinds without
				// moving the strokes cursor.
				new Parsers.StringReader(ss[1], result)
					.SkipAfter("Blinds")
					.ReadSBAmount()
					.ReadBBAmount();
			}
			else
			{
				strokes.Current.Skip(6);
				// A cash table name ends at '(' when one follows, otherwise at the first space.
				if (strokes.Current.ContainsNext('('))
				{
					strokes.Current.ReadTableNameUntil('(');
				}
				else
				{
					strokes.Current.ReadTableNameUntil(' ');
				}
			}
			strokes.Next().Skip(5).ReadButtonSeatNumber();
			strokes.Next().Skip(25).SkipAfter('/').ReadTableSize();

			// read players
			result.PlayersParseData = strokes.NextStartedWith("Seat ").ToList(x => ReadPlayerOnSeat(x));
			strokes.BindPlayers(result.PlayersParseData);

			// With 6 players, 5 of them named "Player…", the test is 5 >= 5 and the table counts
			// as anonymous. An empty list gives 0 >= -1, which is also true.
			result.IsAnonimousTable = result.PlayersParseData.Count(x => x.Nickname.StartsWith("Player")) >= result.PlayersParseData.Count - 1;

			// read antes and blinds
			if (result.IsTourney != null && result.IsTourney.Value)
			{
				strokes.OnStartsWith("Blinds-Antes", r =>
				{
					// Spaces are removed inside the parentheses, and small blind, big blind and
					// ante are read with one separator character skipped between each.
					var strokeReader = new Parsers.StringReader(r.Current.SkipAfter('(').ReadUntil(')').RemoveSpaces(), result);
					strokeReader
						.ReadSBAmount()
						.Skip(1)
						.ReadBBAmount()
						.Skip(1)
						.ReadAnte();
				});
				strokes.OnStartsWith("Blinds(", r =>
				{
					var strokeReader = new Parsers.StringReader(r.Current.SkipAfter('(').ReadUntil(')').RemoveSpaces(), result);
					strokeReader.ReadSBAmount().Skip(1).ReadBBAmount();
				});
				
				// Falls back to a "Trny:" line when the header gave no tournament id.
				if (result.TournamentInfo.TournamentId == null)
				{
					strokes.OnStartsWith("Trny:", r => { result.TournamentInfo.TournamentId = r.Current.ReadLong(); });
				}
			}

			// These flags make only the first small and big blind posts count as the regular
			// blinds, and antes count only before either blind is seen.
			bool smallBlindRead = false;
			bool bigBlindRead = false;
			foreach (var playerStroke in strokes.PlayersStrokesUntil(r => r.Next("** Dealing")))
			{
				playerStroke.Reader.Skip(1);
				// 'p' picks out "posts …" lines; other pre-deal lines are ignored.
				if (playerStroke.Reader.Current == 'p')
				{
					playerStroke.Reader.Skip(6);
					if (!smallBlindRead && !bigBlindRead && playerStroke.Reader.Next("ante"))
					{
						var ante = playerStroke.Reader.Skip(6).ReadDouble();
						// Keeps the largest ante posted.
						if (result.Ante == null || result.Ante.Value < ante)
						{
							result.Ante = ante;
						}
					}
					else if (!smallBlindRead && playerStroke.Reader.Next("small"))
					{
						// A blind already read from the header wins; the posted amount only fills
						// a missing value.
						if (result.SBAmount == null)
						{
							result.SBAmount = playerStroke.Reader.Skip(13).ReadDouble();
						}
						smallBlindRead = true;
						playerStroke.Player.PostedSmallBlind = true;
					}
					else if (!bigBlindRead && playerStroke.Reader.Next("big"))
					{
						bigBlindRead = true;
						
						if (result.BBAmount == null)
						{
							result.BBAmount = playerStroke.Reader.Skip(11).ReadDouble();
						}
						playerStroke.Player.PostedBigBlind = true;
					}
					else if ((result.IsTourney == null || !result.IsTourney.Value) && bigBlindRead)
					{
						if (playerStroke.Reader.Next("big blind"))
						{
							playerStroke.Player.PostedBigBlindOutOfQueue = true;
						}
						else if (playerStroke.Reader.Next("small blind"))
						{
							playerStroke.Player.PostedSmallBlindOutOfQueue = true;
						}
						if (playerStroke.Reader.Stroke.IndexOf("+ dead", playerStroke.Player.Nickname.Length + 5, StringComparison.Ordinal) != -1)
						{
							playerStroke.Player.PostedSmallBlindOutOfQueue = true;
						}
					}
				}
			}
			// In limit games the small bet equals BB and the big bet is twice BB, so a BB of 2
			// gives bets of 2 and 4.
			if (result.IsLimit.Value)
			{
				result.BigBetAmount = 2 * result.BBAmount;
				result.SmallBetAmount = result.BBAmount;
			}

			// Moves to the first line after the deal marker, which holds "Dealt to" when a hero is
			// known.
			strokes.MoveNext(); //Start of actions
			if (strokes.Current.Next("Dealt to"))
			{
				strokes.Current.Skip(9).ReadHeroPlayer(strokes.PlayersSorted).PocketCards = new PocketCards(GetCardsSectionPart(strokes.Current.SkipAfter('[')));
			}

			// streetData is captured by the callbacks below and replaced on each deal, so the
			// action loop always adds to the latest street.
			StreetParsedData streetData = new StreetParsedData {Street = Streets.Preflop};
			result.StreetsParseData.Add(streetData);
			
			// The handlers are nested so that a turn is recognised only after a flop and a river
			// only after a turn.
			strokes.OnStartsWith("** Dealing F", r =>
			{
				streetData = result.AddNextStreet(GetCardsSectionPart(r.Current.Skip(15).SkipAfter('[')));

				strokes.OnStartsWith("** Dealing T", r1 =>
				{
					streetData = result.AddNextStreet(GetCardsSectionPart(r1.Current.Skip(15).SkipAfter('[')));
					strokes.OnStartsWith("** Dealing R",
						r2 => { streetData = result.AddNextStreet(GetCardsSectionPart(r1.Current.Skip(16).SkipAfter('['))); });
				});
			});

			bool isWinnerFound = false;
			// Read postflop streets
			foreach (var actionStroke in strokes.NextStrokesUntilEnd())
			{
				var player = actionStroke.ReadPlayer(strokes.PlayersSorted);
				if (player != null)
				{
					// Each Contains runs its callback and returns true on a match, so a line
					// counts as an action only when none of the markers appear. Known pocket cards
					// are never overwritten, and wins add up across split pots.
					if(!actionStroke.Contains("doesn't show", r => player.PocketCards = player.PocketCards ?? PocketCards.TryParse(GetCardsSectionPart(r)))
						&& !actionStroke.Contains("shows", r=>player.PocketCards = player.PocketCards ?? PocketCards.TryParse(GetCardsSectionPart(r)))
						&& !actionStroke.Contains("wins", r =>
						{
							player.PotWonAtSd += r.ReadDouble();
							isWinnerFound = true;
						})
						&& !actionStroke.Contains("finished in ", r=>
						{
							player.TournamentInfo.LeftTournament = true;
							player.TournamentInfo.Place = r.ReadInt();
							actionStroke.Contains("and received", r1 => player.TournamentInfo.AddPrize(r1.ReadDouble()));
						}))
					{
						var action = ReadAction(new ActionStrokeReader(player, actionStroke));
						if (action != null)
						{
							streetData.AddAction(action);
						}
					}
				}
				else
				{
					// Lines that start with no seated nickname can be "Player <name> finished in
					// …" lines, where seven characters are skipped before the name, or bounty
					// lines, where the name follows '!' and the amount is read from the start of
					// the line.
					if(actionStroke.Next("Player") && (player=actionStroke.Skip(7).ReadPlayer(strokes.PlayersSorted)) !=null)
					{
						actionStroke.On("finished in ", r =>
							{
								player.TournamentInfo.LeftTournament = true;
								player.TournamentInfo.Place = r.ReadInt();
								actionStroke.Contains("and received", r1 => player.TournamentInfo.AddPrize(r1.ReadDouble()));
							});
						continue;
					}
					if (actionStroke.Stroke.Contains("Bounty Won"))
					{
						player = actionStroke.SkipAfter("!").SkipSpaces().ReadPlayer(strokes.PlayersSorted);
						if (player != null)
						{
							player.TournamentInfo.Bounty = player.TournamentInfo.Bounty.GetValueOrDefault() + actionStroke.ReturnOnStart().ReadDouble();
						}
					}
				}
			}
			// A hand with no "wins" line is rejected unless IsDynamic is set.
			if (!isWinnerFound && !IsDynamic)
			{
				throw new InvalidOperationException("Hand history is incomplete (no winner found)");
			}

			result.CheckPlanetConverter();
			return result;
		}

		
		/// <summary>
		/// Reads only the game number, date, room, seats and amount-free actions; the date is taken
		/// after the last hyphen on the second line.
		/// </summary>
		public HandLightParseResult LightParse(StringBuilder hh, IList<string> ss)
		{
			HandLightParseResult result = new HandLightParseResult(Rooms.PartyPoker, hh);
			StrokesReader strokes = new StrokesReader(ss);
			result.GameNumber = strokes.Current.Skip(18).SkipAfter("for Game ").ReadLong().Value;
			strokes.Next().SkipTo(strokes.CurrentStroke.LastIndexOf("-", StringComparison.Ordinal)).Skip(1).SkipSpaces();
			{
				DateTime dateParsed;
				string date = strokes.Current.ReadUntil(':') + strokes.Current.ReadNext(7)
					+ strokes.Current.SkipAfter(' ').SkipSpaces().ReadNext(4);
				
				if (DateTime.TryParseExact(date, DateFormat,
					CultureInfo.InvariantCulture, DateTimeStyles.None, out dateParsed)
					|| DateTime.TryParseExact(date, DateFormat1,
						CultureInfo.InvariantCulture, DateTimeStyles.None, out dateParsed))
				{
					result.DatePlayed = dateParsed;
				}
			}
			string room = null;
			strokes.Next().SkipAfter(' ').ReadUntil('_', out room);
			// The text between the first space and '_' is accepted as a room only when it is under
			// six characters and a known abbreviation; the format room then stays PartyPoker.
			if (room != null && room.Length < 6 && room.IsRoomAbbreviation())
			{
				result.Room = room.RoomFromAbbreviation();
				result.HhFormatRoom = Rooms.PartyPoker;
			}
			List<PlayerParsedData> players = strokes.Skip(2).SkipUntil(r => r.StartsWith("Seat ")).StartedWith("Seat ").ToList(x => ReadPlayerOnSeat(x, false));

			strokes.BindPlayers(players);

			string hero = null;
			// The nickname on the first pre-deal line that contains "small" is what gets passed as
			// hero to GetPlayerLightParseData.
			foreach (var stroke in strokes.NextStrokesUntil(r => r.Next("** Dealing")).Where(x=> x.ContainsNext("small")))
			{
				//Skipping irrelevant strokes
				var playerData = stroke.ReadPlayer(strokes);
				if (playerData != null)
				{
					if (stroke.ContainsNext("small"))
					{
						hero = playerData.Nickname;
						break;
					}
				}
			}
			// Actions run from the line after "** Dealing" until a line starting with "*** ", are
			// read without amounts, and null results are dropped.
			result.PlayersParseData = ParseHhHelper.GetPlayerLightParseData(strokes.SkipAfter(r => r.StartsWith("** Dealing")).ActionStrokesUntil(r => r.Next("*** "))
				.Select(a => ReadAction(a, false)).NotNull().ToList(), hero);

			return result;
		}

		public PlayerParsedData ReadPlayerOnSeat(Parsers.StringReader reader, bool readStacksize = true)
		{
			return new PlayerSeatReader().ReadPlayerOnSeat(reader, readStacksize);
		}

		protected ActionParsedData ReadAction(ActionStrokeReader reader, bool readAmount = true)
		{
			// An all-in line takes priority over the action type. A line with neither returns
			// null, and callers skip it.
			if (reader.Reader.Skip(1).Next("is all-In"))
			{
				reader.Action.IsAllin = true;
			}
			else
			{
				reader.Action.IsAllin = false;
				reader.ReadActionType();
			}
			if (reader.Action.Type == null && reader.Action.IsAllin != true)
			{
				return null;
			}
			if (readAmount)
			{
				// An amount is read after '[' only for all-ins and for actions other than fold or
				// check.
				if (reader.Action.IsAllin == true || !reader.Action.Type.Value.IsFoldOrCheck())
				{
					reader.Action.Amount = reader.Reader.SkipAfter('[').ReadDouble();
				}
			}
			return reader.Action;
		}

		private string GetCardsSectionPart(Parsers.StringReader reader)
		{
			// When the reader has just passed '[', it reads straight to ']'; otherwise it first
			// seeks '['. Spaces and commas are stripped, so "[ Ah, Kd ]" gives "AhKd".
			if (reader.Previous == '[')
			{
				return reader.ReadUntil(']').RemoveChar(' ').RemoveChar(',');
			}
			return reader.SkipAfter('[').ReadUntil(']').RemoveChar(' ').RemoveChar(',');
		}

		public IHHParser Clone()
		{
			// The clone keeps the IsDynamic setting, so winner-less hands are handled the same
			// way.
			return new PartyPokerParser(IsDynamic);
		}
	}
}
