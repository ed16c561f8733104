/*
 * Turns hand-history text in one room's format into a full HandParseResult or a lighter
 * HandLightParseResult. CanParse checks only the first stroke. Parse moves one shared cursor
 * forward through the header, table, button, seats, blind and ante posts, hero cards, board
 * streets, actions and summary, so each read depends on where the one before left the cursor.
 * LightParse reads only game number, date, a room prefix in the table name, seats and the actions
 * after the first dealing line. Parse throws when the summary has no collected amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.Poker;
using Common;
using ZenreVex.ParseAndProcess.Parsers;
using System.Runtime.CompilerServices;

namespace ZenreVex.ParseAndProcess
{
    public class PacificParser : IHHParser
    {
        /// <summary>
        /// Day, month, year and 24-hour time. Both Parse and LightParse read the date with it from
        /// the part of the date stroke after the stars.
        /// </summary>
        private const string c_dateFormat = "dd MM yyyy H:mm:ss";
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanParse(StringBuilder hh, IList<string> strokes)
        {
            // The phrase alone is not enough: a first stroke that starts with "***** Hand His" is
            // rejected even though it also contains the phrase.
            return strokes[0].Contains("Hand History for G") && !strokes[0].StartsWith("***** Hand His");
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandParseResult Parse(StringBuilder hh, IList<string> ss)
        {
            HandParseResult result = new HandParseResult(Rooms.Pacific, hh);
            
            // The reader holds the cursor over all strokes and the result it fills, so the reads
            // below must stay in this order.
            var strokes = new PacificStrokesReader(ss, result);
            
            // Checked on the first stroke before the cursor moves on.
            result.IsZoom = strokes.Current.ContainsNext("Snap", 40);

            //Current: Hand History for Game #254637858 
            result.GameNumber = (long) strokes.Current.SkipAfter("for Game ").ReadLongFromCurrent(true);

            //Next: Ruby (No Limit Hold'em)
            strokes.Next();
            result.IsLimit = strokes.CurrentStroke.Contains("Fix Limit");
            result.IsOmaha = strokes.CurrentStroke.Contains("Omaha");

            //Current: .05/.1 EUR
            result.SBAmount = strokes.Current.ReadDouble();
            // SB is read first and then BB from the same text, so ".05/.1 EUR" gives 0.05 and 0.1.
            result.BBAmount = strokes.Current.ReadDouble();
            // Rewinds to the start of the stroke, because the currency is read from there after
            // the amounts have moved the cursor.
            result.Currency = strokes.Current.ReturnOnStart().ReadCurrencyFromStart();

            //Current: ***** 14 оЄТъ 2020 г. 03:34:55 мўПАё6(ЎьIST)℗╩ *****
            result.DatePlayed = strokes.Current.SkipAfter("***").Skip(1).ReadDateTime(c_dateFormat);

            // The stroke after the date decides between the tournament branch and the cash branch.
            if (strokes.Next().Stroke.StartsWith("Tour"))
            {
                //Next: Tournament #684903 Free MicroNL Wednesday [Speed]
                //      Tournament #79180959 $20 0.30 NLHE [SNG]
                //      Tournament #115079693 $111 = $100 + $11 NL Hold'em [SNG]
                result.IsTourney = true;
                // The currency read from the blinds line is dropped for tournaments.
                result.Currency = null;
                // Skip(12) passes the twelve characters of "Tournament #", so the id is read from
                // its first digit.
                result.TournamentInfo.TournamentId = strokes.Current.Skip(12).ReadLongFromCurrent(true);

                // A freeroll is recognised only when "Free" comes right after the id, as in
                // "#684903 Free MicroNL".
                result.TournamentInfo.IsFreeroll = strokes.Current.Skip(1).Next("Free");
                if (result.TournamentInfo.IsFreeroll == false)
                {
                    strokes.Current.ReadTournamentCurrency().ReadBuyin();
                }
                
                
                // Rake is read only for a paid tournament whose buy-in is followed by '+'. Skip(2)
                // passes the plus sign and the space after it.
                if (strokes.Current.Skip(1).Next('+') && result.TournamentInfo.IsFreeroll == false)
                {
                    strokes.Current.Skip(2).ReadTournamentRake();
                }

                
                //Current: Table #7
                //         Level #4: (350/700) - Cash Game          
                strokes.Current.SkipAfter('#').ReadTableNumber();
                
                // Current: Tropic Max #7  6-max NL Hold'em Level #4: (350/700) - Cash Game
                //          Table #9 Max 9-max NL Hold'em Level #4: (350/700) - Cash Game
                if (strokes.Current.SkipAfter("Max").HasCurrent)
                {
                    strokes.Current.Index -= 8;
                    // After the cursor moves back, it skips to the next space and reads the
                    // integer there as the table size.
                    result.TableSize = strokes.Current.SkipAfter(' ').ReadIntFromCurrent(true);
                }
                
                // Tournament strokes carry no table name, so one is built. Id 684903 and table 7
                // give "ID #684903 Table #7".
                result.TableName = "ID #" + result.TournamentInfo.TournamentId + " Table #" + result.TableNumber;
            }
            else
            {
                //CurrentTropic Max #5  9-max NL Hold'em
                if (strokes.Current.Skip(10).SkipAfter(" Max ").HasCurrent)
                {
                    //Current: #Table Lapwing Max #5  9-max NL Hold'em
                    strokes.Current.MoveBack(8).SkipAfter(' ');
                    // Starts after the six characters of the leading word and ends one character
                    // before the cursor, so the name excludes the size that follows. The size is
                    // then read from the cursor.
                    result.TableName = strokes.CurrentStroke.Substring(6, strokes.Current.Index - 7).Trim();
                    result.TableSize = strokes.Current.ReadIntFromCurrent(true);
                    
                }
                else
                {
                    // Without " Max " the name runs from character six up to '(' with trailing
                    // spaces trimmed.
                    result.TableName = strokes.Current.ReturnOnStart().Skip(6).ReadUntil('(').TrimEnd();
                }

                // A Play Money marker overrides whatever currency was read from the blinds line.
                if (strokes.Current.ContainsNext("Play Money"))
                {
                    result.Currency = Currencies.PlayMoney;
                }
            }

            //Current:Table Twinkle #3
            //Current:Table Back2Basic #1  9-max
            //Current:Table Winter stars 1#1  9-max
    
            
            //Next:Seat #2 is the button
            strokes.Next().Skip(5).ReadButtonSeatNumber();

            // Every consecutive "Seat " stroke after the button line becomes a player, with the
            // stack read.
            result.PlayersParseData = strokes
                .MoveNext()
                .NextStartedWith("Seat ")
                .ToList(a => ReadPlayerOnSeat(a, true));

            // Seat numbers are rewritten here, before the players are bound to the reader.
            FixSeatNumberForPlayers10Max(result);
            strokes.BindPlayers(result.PlayersParseData);

            // The first SB and the first BB count as regular blinds. Posts after them are marked
            // as out of queue.
            bool sbPosted = false;
            bool bbPosted = false;

            double? anteAmount;

            // Walks each player stroke until the dealing line. A fold here means the player sat
            // out, and only strokes starting with 'p' (posts) are examined further.
            foreach (var reader in strokes.PlayersStrokesUntil(r => r.Next("** Dealing")))
            {
                reader.Skip(1);
                if (reader.Reader.Next("folds"))
                {
                    reader.Player.IsSittingOut = true;
                    continue;
                }

                if (reader.Reader.Current != 'p')
                {
                    continue;
                }
                //Current:PostSB [0.05 EUR].
                //Current:PostBB [0.1 EUR].
                //Current:PostAnte [0.01 EUR]. posted during the first hand
                reader.Reader.Skip(6);
                // Antes count only while no blind has been posted yet, and the largest one is
                // kept. Antes 0.01 and 0.02 give Ante 0.02.
                if (!sbPosted && !bbPosted && reader.Reader.Next("ante"))
                {
                    anteAmount = reader.Reader.Skip(6).ReadDouble();
                    if (result.Ante.HasValue == false || result.Ante.Value < anteAmount)
                    {
                        result.Ante = anteAmount;
                    }
                }
                else if (!sbPosted && reader.Reader.Next("small"))
                {
                    sbPosted = true;
                    reader.Player.PostedSmallBlind = true;
                    continue;
                }
                else if (!bbPosted && !result.BBPosterFoundPacificProxy && reader.Reader.Next("big"))
                {
                    reader.Player.PostedBigBlind = true;
                    bbPosted = true;
                    continue;
                }
                else if (sbPosted)
                {
                    if (bbPosted || result.BBPosterFoundPacificProxy)
                    {
                        if (reader.Reader.Next("big"))
                        {
                            reader.Player.PostedBigBlindOutOfQueue = true;
                            continue;
                        }

                        if (reader.Reader.Next("small"))
                        {
                            reader.Player.PostedSmallBlindOutOfQueue = true;
                            continue;
                        }

                        if (reader.Reader.ContainsNext("dead blind"))
                        {
                            reader.Player.PostedBigBlindOutOfQueue = true;
                            reader.Player.PostedSmallBlindOutOfQueue = reader.Reader.ContainsNext('+');
                        }
                    }
                }

                //Current:PostSB [1.20 EUR].
                //Current:PostBB [2.40 EUR], out of turn.
                //Current:PostBB [4 EUR] and is all-in.
                //Current:PostBB dead blind [8 EUR].
                //Current:PostBB dead blind [60 EUR] and is all-in.
                //Current:PostBB and is all-in [4.15 EUR].
                //Current:PostBB dead blind [120 EUR] and is all-in.
                //Current:PostBB dead blind + PostSB [725.00 INR].
            }

            // Sitting-out players are removed only in cash games. Tournament hands keep them.
            if (result.IsCash) //Remove all players who sitout before start of the hand.
            {
                strokes.RemoveSitoutedPlayers();
            }

            if (result.IsLimit == true)
            {
                // In limit games the small bet equals BB and the big bet doubles it, so BB 0.10
                // gives 0.10 and 0.20.
                result.BigBetAmount = result.BBAmount.Value * 2;
                result.SmallBetAmount = result.BBAmount.Value;
            }

            strokes.Skip(1);
            if (strokes.Current.Next("Dealt to"))
            {
                // Skip(9) passes the nine characters of "Dealt to ", so the hero is matched from
                // their nickname.
                strokes.Current.Skip(9).ReadHeroPlayer(strokes.PlayersSorted).PocketCards = new PocketCards(ReadCards(strokes.Current));
            }

            StreetParsedData streetData = new StreetParsedData
            {
                Street = Streets.Preflop
            };
            // Preflop is added first. Each dealing handler below replaces streetData, so the
            // actions that follow go to the latest street.
            result.StreetsParseData.Add(streetData);

            // The turn handler is registered only when the flop handler runs, and the river
            // handler only when the turn handler runs.
            strokes.OnStartsWith("** Dealing flop **", r =>
            {

                //Current:Dealing flop ** [ Td, 4d, 5s ]
                streetData = result.AddNextStreet(ReadCards(r.Current.Skip(15)));

                strokes.OnStartsWith("** Dealing turn **", r1 =>
                {
                    //Current:Dealing turn ** [ Td, 4d, 5s ] [ Ac ]
                    streetData = result.AddNextStreet(ReadCards(r1.Current.Skip(15)));

                    strokes.OnStartsWith("** Dealing river **", r2 =>
                    {
                        //Current:Dealing river ** [ Td, 4d, 5s, Ac ] [ 7d ]
                        streetData = result.AddNextStreet(ReadCards(r1.Current.Skip(16)));
                    });
                });
            });


            // The last accepted action and its street are kept so that a repeated stroke can be
            // dropped.
            ActionStrokeReader previousReader = null;
            Streets previousStreet = Streets.Preflop;

            foreach (var a in strokes.ActionStrokesUntil(r => r.Next("** Summary")))
            {
                if (previousStreet == streetData.Street)
                {
                    // A stroke is dropped only when it repeats the previous accepted stroke
                    // exactly on the same street. The same "folds" text on a new street is kept.
                    if (a.Reader.Stroke == previousReader?.Reader.Stroke)
                    {
                        //sometimes actions are copied
                        continue;
                    }
                }

                var actionParsedData = ReadAction(a);

                // Strokes with no recognised action type are skipped and do not replace the
                // remembered previous action.
                if (actionParsedData == null)
                    continue;

                previousStreet = streetData.Street;
                previousReader = a;

                streetData.AddAction(actionParsedData);
            }

            bool foundTotalPotAmount = false;

            if (strokes.Current.Next("** Summary"))
            {
                foreach (var reader in strokes.MoveNext().PlayersStrokesUntilEnd())
                {
                    reader.Skip(1);
                    if (reader.Reader.Next("shows") || reader.Reader.Next("mucks"))
                    {
                        //Current:Seat<player> : shows [ 6s, 9h ]
                        reader.Player.PocketCards = reader.Player.PocketCards ?? PocketCards.TryParse(ReadCards(reader.Skip(6).Reader.Skip(1)));
                        continue;
                    }

                    if (reader.Reader.Next("collected"))
                    {
                        //Current:<player> collected [ 0.06 EUR ].
                        reader.Player.PotWonAtSd = reader.Player.PotWonAtSd + reader.Reader.Skip(10).ReadDouble();
                        foundTotalPotAmount = true;
                    }
                }
            }

            // A hand with no collected amount gives no result and is rejected with an exception.
            if (!foundTotalPotAmount)
            {
                throw new InvalidOperationException("Hand History is incomplete"); //Used when there are only 3 persone with cards in hh. Not enough to detect hand result
            }

            result.CheckPlanetConverter();

            return result;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HandLightParseResult LightParse(StringBuilder hh, IList<string> ss)
        {
            HandLightParseResult result = new HandLightParseResult(Rooms.Pacific, hh);

            // Uses a plain StrokesReader, so no result or players are tied to the cursor here.
            StrokesReader strokes = new StrokesReader(ss);
            
            //Current: Hand History for Game #254637858
            result.GameNumber = strokes.Current.SkipAfter("for Game").ReadLong().Value;

            //Next: ***** 14 оЄТъ 2020 г. 03:34:55 мўПАё6(ЎьIST)℗╩ *****
            result.DatePlayed = strokes.Next().SkipAfter("*** ").ReadDateTime(c_dateFormat);


            //Current: PlanetSuzyRecPL Max #17 9-max NL Hold'em
            //Only Planet have special format for hh table name
            string tableName = null;
            // The text before the first underscore is taken as a possible room prefix.
            strokes.Next().SkipAfter(' ').ReadUntil('_', out tableName);
            // Only a prefix shorter than six characters that is a known abbreviation changes Room.
            // HhFormatRoom still records this format.
            if (tableName != null && tableName.Length < 6 && RoomsHelper.IsRoomAbbreviation(tableName))
            {
                result.Room = RoomsHelper.RoomFromAbbreviation(tableName);
                result.HhFormatRoom = Rooms.Pacific;
            }

            // Seats are read without stacks.
            var players = strokes
                .Skip(2)
                .SkipUntil(s => s.StartsWith("Seat"))
                .StartedWith("Seat ")
                .ToList(s => ReadPlayerOnSeat(s, false));

            strokes.BindPlayers(players);

            string heroName = null;
            //Find small blind player who posts on start. This player is a hero
            foreach (var reader in strokes.NextStrokesUntil(s => s.Next("** Dealing"))
                .Where(s => s.ContainsNext("small")))
            {
                var player = reader.ReadPlayer(strokes);
                if (player != null && reader.ContainsNext("small"))
                {
                    heroName = player.Nickname;
                    break;
                }
            }

            // Takes actions from the first dealing line up to the next line that starts with "**",
            // so only preflop is covered. Amounts are not read and unrecognised strokes are
            // dropped.
            result.PlayersParseData = ParseHhHelper.GetPlayerLightParseData(strokes.SkipAfter(s => s.StartsWith("** Dealing"))
                .ActionStrokesUntil(s => s.Next("**")).Select(a => ReadAction(a,false)).NotNull().ToList(), heroName);

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private PlayerParsedData ReadPlayerOnSeat(StringReader strokes, bool readStack = true)
        {
            // A new PlayerSeatReader is made for each seat stroke.
            return new PlayerSeatReader().ReadPlayerOnSeat(strokes, readStack);
        }
        
        #region INTERNAL METHODS

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ActionParsedData ReadAction(ActionStrokeReader reader, bool readAmount = true)
        {
            //Current: Seat<player> : folds
            //         Seat<player> : calls [ 0.10 EUR] and is all-in
            //         Seat<player> : checks
            //         Seat<player> : bets [ 2.25 EUR] and is all-in
            //         Seat<player> : raises [ 1.75 EUR] to [2.75 EUR] and is all-in
            reader.Reader.Skip(1);
            reader.ReadActionType();

            // A null type returns null, and every caller drops it.
            if (reader.Action.Type == null)
            {
                return null;
            }
            
            // Folds and checks carry no amount. Only the first bracketed number is read, so
            // "raises [ 1.75 EUR] to [2.75 EUR]" gives 1.75.
            if (readAmount && reader.Action.Type.Value.IsFoldOrCheck() == false)
            {
                reader.Action.Amount = reader.Reader.SkipAfter('[').ReadDouble();
            }

            return reader.Action;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ReadCards(StringReader strokes)
        {
            // When the cursor already sits just past '[', reading starts here. Otherwise it skips
            // to the next '['. Spaces and commas are stripped, so "[ Td, 4d, 5s ]" becomes
            // "Td4d5s".
            if (strokes.Previous == '[')
            {
                return strokes.ReadUntil(']').RemoveChar(' ').RemoveChar(',');
            }
            else
            {
                return strokes.SkipAfter('[').ReadUntil(']').RemoveChar(' ').RemoveChar(',');
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FixSeatNumberForPlayers10Max(HandParseResult result)
        {
            int maxPlayers = 9;
            // Nothing changes when TableSize is null or larger than nine.
            if (result.TableSize != null && result.TableSize.Value < maxPlayers)
            {
                // A player already on seat 3, 5 or 8 means the numbers are already compact for a
                // short table, so they are left alone.
                if (result.PlayersParseData.Any(x => x.SeatNmb == 3 || x.SeatNmb == 5 || x.SeatNmb == 8))
                {
                    return;
                }

                //Map seat numbers of a 9 seats layout to the short handed table
                foreach (var player in result.PlayersParseData)
                {
                    // Seats of a nine-seat layout are packed down. A 6-max table with seats 1, 2,
                    // 4, 6, 7, 9 becomes 1 to 6.
                    switch (player.SeatNmb)
                    {
                        case 4:
                            player.SeatNmb = 3;
                            break;
                        case 6:
                            player.SeatNmb = 4;
                            break;
                        case 7:
                            player.SeatNmb = 5;
                            break;
                        case 9:
                            player.SeatNmb = 6;
                            break;
                    }
                }
            }
            else if (result.TableSize != null && result.TableSize.Value == maxPlayers)
            {
                foreach (var player in result.PlayersParseData)
                {
                    // At a nine-seat table seats 9 and 10 move down by one, and the others stay as
                    // they are.
                    switch (player.SeatNmb)
                    {
                        case 9:
                            player.SeatNmb = 8;
                            break;
                        case 10:
                            player.SeatNmb = 9;
                            break;
                    }
                }
            }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IHHParser Clone()
        {
            // The parser's only state is a constant, so a fresh instance is a full copy.
            return new PacificParser();
        }
    }
}
