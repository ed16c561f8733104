/*
 * Turns one Winamax hand history, given as its text and its lines, into a HandParseResult (Parse)
 * or a lighter HandLightParseResult (LightParse). Parse walks the lines top to bottom through one
 * StrokesReader, in this order: header, table line, seats, hero cards, blind and ante posts,
 * street actions, then the summary. Each reader call moves a cursor forward, so the order of the
 * chained calls is what makes each value land in the right field. ReadAction and ReadCardsString
 * are shared by both parse paths, and Parse throws when the summary has no "won " line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Common;
using ZenreVex.Poker;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.ParseAndProcess.Interfaces;

namespace ZenreVex.ParseAndProcess
{
    public class WinamaxParser : IHHParser
    {
        /// <summary>
        /// Used by both ReadDatePlayed and ReadDateTime; "H" is a 24-hour hour with no leading
        /// zero.
        /// </summary>
        public const string DatePlayedFormat = "yyyy/MM/dd H:mm:ss";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanParse(StringBuilder hh, IList<string> strokes)
        {
            // Only the first line is checked, so the list must hold at least one line.
            return strokes[0].StartsWith("Winamax");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandParseResult Parse(StringBuilder hh, IList<string> ss)
        {
            var result = new HandParseResult(Rooms.Winamax, hh);
            var strokes = new StrokesReader(ss, result);
            // Skip(13) passes the fixed header prefix, and the On markers set the Go Fast, Omaha
            // and tournament flags. For tournaments the buy-in, its currency and the rake after
            // '+' are read. The game number is read after the second '-' that follows '#'.
            strokes.Current
                .Skip(13)
                .On("Go Fast", r => result.IsZoom = true)
                .On("Omaha ", r => result.IsOmaha = true)
                .On("Tournament", r =>
                        {
                            result.IsTourney = true;
                            r.SkipAfter("buyIn:")
                                .ReadBuyin()
                                .ReadTournamentCurrency()
                                .SkipAfter('+')
                                .Skip(1)
                                .ReadTournamentRake();
                        })
                .SkipAfter('#')
                .SkipAfter('-')
                .SkipAfter('-')
                .ReadGameNumber();
            // The text between the first '(' and ')' holds the stakes. One '/' means small and big
            // blind only, as in "5/10". Two slashes, as in "1/5/10", mean the ante comes first.
            var tempString = strokes.Current.SkipAfter('(').ReadUntil(')');
            if (tempString.CountOf('/') == 1)
            {
                new StringReader(tempString, result)
                .ReadSBAmount()
                .ReadBBAmount();
            }
            else
            {
                new StringReader(tempString, result)
                .ReadAnte()
                .ReadSBAmount()
                .ReadBBAmount();
            }
            // Stepping back two characters from after ')' puts the cursor on the currency symbol
            // just before ')'. The date is read after the following "- ".
            strokes.Current.SkipAfter(')')
                .MoveBack(2)
                .ReadCurrency()
                .SkipAfter('-')
                .Skip(1)
                .ReadDatePlayed(DatePlayedFormat);

            strokes
                .Next()
                .Skip(8);

            // Tournament table lines hold the name up to the last quote, plus a tournament id
            // after '(' and a table number after '#'. A "0'" right after '#' is taken as table 0
            // without reading a number.
            if (result.IsTourney == true)
            {
                strokes.Current
                    .ReadTableNameUntil(strokes.CurrentStroke.LastIndexOf('\''))
                    .ReturnOnStart()
                    .Skip(8)
                    .SkipAfter('(')
                    .ReadTournamentId()
                    .SkipAfter('#');
            
                if (strokes.Current.Next("0'"))
                {
                    result.TableNumber = 0;
                }
                else
                {
                    strokes.Current
                        .Skip(1)
                        .ReadTableNumber();
                }
            }
            else
            {
                strokes.Current
                    .ReadTableNameUntil('\'');
            }

            // The table size and button seat are read from the same line, continuing just after
            // the table name.
            strokes.Current
                .Skip(1)
                .ReadTableSize()
                .SkipAfter('#')
                .ReadButtonSeatNumber();

            // Every following line starting with "Seat " becomes a player, with the stack read
            // too.
            result.PlayersParseData = strokes
                .NextStartedWith("Seat ")
                .ToList(a => ReadPlayerOnSeat(a, true));

            // Binding lets later line readers resolve nicknames to these player objects.
            strokes.BindPlayers(result.PlayersParseData);

            // The table counts as anonymous when any nickname is "Incognito " followed by at most
            // two more characters.
            result.IsAnonimousTable = result
                .PlayersParseData
                .Any(x => x.Nickname.StartsWith("Incognito ") && x.Nickname.Length <= "Incognito ".Length + 2);

            strokes.OnStartsWith("Dealt to", r =>
                                         {
                                             // Skip(9) passes "Dealt to ", and the hero's cards
                                             // are taken from the first '[' on the line.
                                             var player = r.Current
                                                 .Skip(9)
                                                 .ReadPlayer(r.PlayersSorted);
                                             player.IsHero = true;

                                             result.HeroName = player.Nickname;

                                             player.PocketCards = new PocketCards(ReadCardsString(r.Current.SkipAfter('[')));
            });

            // Antes are taken only until a small blind post is seen, and the largest one wins.
            // After the big blind post is seen, any later "big" or "small" post is marked as out
            // of queue.
            bool sbPosterFound = false, bbPosterFound = false;
            foreach (var playerStroke in strokes.MoveNext().PlayersStrokesUntil(x => x.Next("*** PRE")))
            {
                if (!sbPosterFound)
                {
                    playerStroke.Reader.On("ante", o =>
                                               {
                                                   var ante = o.Skip(1).ReadDouble();
                                                   if (result.Ante == null || result.Ante < ante)
                                                   {
                                                       result.Ante = ante;
                                                   }
                                               });
                }

                if (!bbPosterFound)
                {
                    playerStroke.Reader
                        .On("posts small", r =>
                                               {
                                                   sbPosterFound = true;
                                                   playerStroke.Player.PostedSmallBlind = true;
                                               })
                        .On("posts big", r =>
                                             {
                                                 bbPosterFound = true;
                                                 playerStroke.Player.PostedBigBlind = true;
                                             });
                }
                else
                {
                    playerStroke.Reader
                        .On("big", r => playerStroke.Player.PostedBigBlindOutOfQueue = true)
                        .On("small", r => playerStroke.Player.PostedSmallBlindOutOfQueue = true);
                }
            }
            // Steps past the "*** PRE" line so the action loop starts on the first preflop action.
            strokes.MoveNext();
           
            // is someBody bet?
            var streetData = new StreetParsedData { Street = Streets.Preflop };
            // Within a street the first Bet stays a Bet and any later Bet becomes a Raise; each
            // new street resets this flag.
            var isBetOnStreetHappened = false;
            result.StreetsParseData.Add(streetData);
            // The callbacks are nested, so a turn is only looked for after a flop line matched,
            // and a river only after a turn. Each AddNextStreet result becomes the street that the
            // following actions are added to.
            strokes.OnStartsWith("*** FLOP", r =>
            {
                streetData = result.AddNextStreet(ReadCardsString(r.Current.Skip(10).SkipAfter('[')));
                isBetOnStreetHappened = false;
                strokes.OnStartsWith("*** TURN", r1 =>
                {
                    // The turn line shows the old board and then the new card, so the second '['
                    // is skipped to reach the new card.
                    streetData = result.AddNextStreet(ReadCardsString(r1.Current.Skip(10).SkipAfter('[').SkipAfter('[')));
                    isBetOnStreetHappened = false;
                    strokes.OnStartsWith("*** RIVER", r2 =>
                    {
                        streetData = result.AddNextStreet(ReadCardsString(r1.Current.Skip(10).SkipAfter('[').SkipAfter('[')));
                        isBetOnStreetHappened = false;
                    });
                });
            });
            // Action lines are read until showdown or summary; lines that give no action type are
            // dropped.
            foreach (var actionData in strokes.ActionStrokesUntil(x => x.Next("*** SHOW") || x.Next("*** SUM")))
            {
                var action = ReadAction(actionData);

                if (action != null)
                {
                    if (action.Type == ActionTypes.Bet)
                    {
                        if (isBetOnStreetHappened)
                        {
                            action.Type = ActionTypes.Raise;
                        }
                        else
                        {
                            isBetOnStreetHappened = true;
                        }
                    }
                    streetData.AddAction(action);
                }
            }

            bool isHhComplete = false;
            // The rake is read from the summary line, after "Rake ".
            strokes
                .SkipAfter(x => x.StartsWith("*** SUM"));
            strokes
                .Current.ReadRakeAfter("Rake ");

            foreach (var resultStroke in strokes
                .SkipUntil(x => x.StartsWith("Seat "))
                .StartedWith("Seat "))
            {
                // "Seat 1: seven (20$)"
                var seatNmb = resultStroke.Skip(5).ReadInt();
                if (seatNmb != null)
                {
                    // The seat number must match a parsed player.
                    var player = result.PlayersParseData.First(x => x.SeatNmb == seatNmb.Value);

                    if (player != null)
                    {
                        // Cards shown in the summary only fill players with no cards yet, so the
                        // hero's dealt cards are kept. Every "won " amount is added to PotWonAtSd.
                        resultStroke.On("[",
                            r => { player.PocketCards = player.PocketCards ?? PocketCards.TryParse(ReadCardsString(r)); })
                            .On("won ", r =>
                            {
                                player.PotWonAtSd += r.ReadDouble();
                                isHhComplete = true;
                            });
                    }
                }
            }

            // A summary with no "won " line means the hand was cut off, and it is rejected.
            if (!isHhComplete)
            {
                throw new InvalidOperationException("Hand History is incomplete");
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        PlayerParsedData ReadPlayerOnSeat(StringReader strokeReader, bool readStackSize = true)
        {
            // A new PlayerSeatReader is made for every seat line.
            return new PlayerSeatReader().ReadPlayerOnSeat(strokeReader, readStackSize);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ActionParsedData ReadAction(ActionStrokeReader reader, bool readAmount = true)
        {
            // Skips the one character after the name, then reads the action type; a null type
            // means the line holds no action, and null is returned.
            reader.Reader.Skip(1);
            reader.ReadActionType();

            var action = reader.Action.Type;

            if (action == null)
                return null;

            if (readAmount && (!action.Value.IsFoldOrCheck()))
            {
                if (action == ActionTypes.Raise)
                {
                    // A raise amount is read after the first 'o' and one more character. So
                    // "raises 10 to 20" yields 20, the total, not the increment.
                    reader.Action.Amount = reader.Reader.SkipAfter('o').Skip(1).ReadDouble();
                }
                else
                {
                    reader.Action.Amount = reader.Reader.Skip(1).ReadDouble();
                }
            }
            // The action counts as all-in when the text continues with " and is".
            reader.Action.IsAllin = reader.Reader.Next(" and is");

            return reader.Action;
        }

        /// <summary>
        /// <para>Read cards from [7c 7s] string.</para>
        /// <para>Or from [7c, 7s] string.</para>
        /// </summary>
        /// <returns>cards like "7c7s".</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadCardsString(StringReader reader)
        {
            // When the previous character is '[' the reader is already inside the brackets. It
            // then reads to ']' and strips spaces and commas, so "[7c, 7s]" gives "7c7s".
            // Otherwise it jumps past the next '[' and strips spaces only.
            return reader.Previous != '[' ? 
                reader.SkipAfter('[').ReadUntil(']').RemoveChar(' ') : 
                reader.ReadUntil(']').RemoveChar(' ').RemoveChar(',');
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandLightParseResult LightParse(StringBuilder hh, IList<string> ss)
        {
            var result = new HandLightParseResult(Rooms.Winamax, hh);
            // This reader gets no result, so only the callbacks below fill values in.
            var strokes = new StrokesReader(ss);
            // The game number follows the second '-' after '#', and the date follows the last '-'
            // on the header line.
            strokes.Current
                .SkipAfter('#')
                .SkipAfter('-')
                .SkipAfter('-')
                .ReadLong(x => result.GameNumber = x)
                .SkipTo(strokes.CurrentStroke.LastIndexOf("-", StringComparison.Ordinal))
                .Skip(1)
                .ReadDateTime(DatePlayedFormat, x => result.DatePlayed = x);

            // Skip(2) jumps the header and table lines; stacks are not read here.
            var players = strokes.Skip(2)
                .StartedWith("Seat ")
                .ToList(a => ReadPlayerOnSeat(a, false));

            strokes.BindPlayers(players);

            string smallBlindPlayer = null;

            // The first pre-deal line containing "small" that resolves to a player names the small
            // blind poster.
            foreach (var stringReader in strokes
                .NextStrokesUntil(x => x.Next("*** PRE"))
                .Where(x => x.ContainsNext("small")))
            {
                var player = stringReader.ReadPlayer(strokes);
                if (player != null && stringReader.ContainsNext("small"))
                {
                    smallBlindPlayer = player.Nickname;
                    break;
                }
            }

            strokes.SkipAfter(x => x.StartsWith("*** PRE-FLOP"));

            // Only preflop actions are taken, up to the next "***" line, and their amounts are not
            // read.
            result.PlayersParseData = ParseHhHelper.GetPlayerLightParseData(
                strokes
                    .ActionStrokesUntil(r => r.Next("*** "))
                    .Select(a => ReadAction(a, false))
                    .NotNull()
                    .ToList(),
                    smallBlindPlayer);

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IHHParser Clone()
        {
            // The parser keeps no per-hand state, so a new instance serves as the clone.
            return new WinamaxParser();
        }
    }
}
