/*
 * Parses hand-history strokes whose first stroke starts with "Game started at:" and whose last
 * non-blank stroke starts with "Game ended at" into a HandParseResult, or into a lighter
 * HandLightParseResult. Parse moves a WPNStrokesReader cursor forward in a fixed order: header
 * (date, game number, blinds, cash table or tournament data), button seat, seat lines, blind, ante
 * and hero-card lines, street actions, rake, then the per-player summary. Local flags and the
 * heroPocketCards list are shared between the posting loop and the callbacks it registers.
 * LightParse reads only date, game number, room code, seats, the small-blind nickname and actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using ZenreVex.ParseAndProcess.Interfaces;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class WPNParser : IHHParser
    {
        /// <summary>
        /// Both patterns go to ReadDateTime; the second accepts unpadded month, day, minute and
        /// second values.
        /// </summary>
        private static readonly string[] _dateFormats = new[] {"yyyy/MM/dd H:mm:ss", "yyyy/M/d H:m:s" };
        /// <summary>
        /// Only the first stroke and the last non-blank stroke are checked; hh is ignored, and Last
        /// throws when every stroke is blank.
        /// </summary>
        public bool CanParse(StringBuilder hh, IList<string> strokes)
            => strokes[0].StartsWith("Game started at:")
            && strokes.Last(x => !string.IsNullOrWhiteSpace(x)).StartsWith("Game ended at");
        public HandParseResult Parse(StringBuilder hh, IList<string> strokesArray)
        {
            HandParseResult result = new HandParseResult(Rooms.WinningPokerNetwork, hh);

            WPNStrokesReader strokes = new WPNStrokesReader(strokesArray, result);

            // Skip(17) passes "Game started at: " (16 characters plus a space), so the date is
            // read from the text that follows.
            result.DatePlayed = strokes.Current.Skip(17).ReadDateTime(_dateFormats);

            // Nine characters are skipped before the game number; a "(Cap)" marker later on the
            // same stroke flags a cap game.
            strokes.Next().Skip(9).ReadGameNumber().On("(Cap)", r => result.IsCap = true);

            // Blinds come from the same stroke, read from where the game-number read left the
            // cursor.
            strokes.Current.ReadSBAmount().ReadBBAmount();

            // A stroke with no ", Table" after its first character is read as a cash game;
            // otherwise it is a tournament.
            if (!strokes.Current.Skip(1).ContainsNext(", Table"))
            {
                result.TableName = strokes.Current.ReadUntil(strokes.CurrentStroke.LastIndexOf('('));
                if (strokes.Current.ContainsNext("-max"))
                {
                    // The cursor goes to the last "-max" and then back two characters, so that a
                    // table size written just before it can be read.
                    strokes.Current.SkipTo(strokes.Current.Stroke.LastIndexOf("-max", StringComparison.InvariantCulture))
                        .MoveBack(2)
                        .ReadTableSize();
                }
            }
            else
            {
                result.IsTourney = true;
                result.TournamentInfo = new TournamentInfoParsed();

                // Marker substrings set tournament flags: "Jackpot Poker" marks a Spin-n-Go and
                // "Hyper Turbo" sets the SuperTurbo speed.
                strokes.Current.On("Jackpot Poker", a => result.TournamentInfo.IsSpinNGo = true);

                strokes.Current.On("Hyper Turbo", a => result.TournamentInfo.SpeedType = TournamentSpeedTypes.SuperTurbo);

                // The tournament marker is "-Max", which differs in case from the cash-game check.
                strokes.Current.On("-Max", r => r.MoveBack(6).ReadTableSize());

                // After the name is read up to ", ", the cursor is rewound by the name's length so
                // that the buy-in is read from that same text.
                if (strokes.Current.Next('$'))
                {
                    result.TableName = strokes.Current.ReadUntil(", ");
                    strokes.Current.MoveBack(result.TableName.Length);
                    strokes.Current.Skip(1).ReadBuyin();
                    // A buy-in above 500, or one the stroke also shows as "{amount} GTD", is
                    // dropped as not a real buy-in, e.g. 1000 → null, or 5 when "5 GTD" is present
                    // → null.
                    if (result.TournamentInfo.BuyIn > 500 || strokes.CurrentStroke.Contains($"{result.TournamentInfo.BuyIn} GTD"))
                        result.TournamentInfo.BuyIn = null;

                    result.TournamentInfo.Currency = Currencies.Dollar;
                    strokes.Current.SkipAfter("Table ").ReadTableNumber();
                }
                else
                {
                    strokes.Current.ReadTableNameUntil(',');
                    // Skip(8) passes ", Table " (comma, space, five letters, space) to reach the
                    // table number.
                    strokes.Current.Skip(8).ReadTableNumber();
                }
            }

            strokes.Next().Skip(5).ReadButtonSeatNumber();

            // Consecutive strokes starting with "Seat " become players, with stacks read.
            result.PlayersParseData =
                strokes.NextStartedWith("Seat ")
                .Select(a => ReadPlayerOnSeat(a))
                .ToList();

            // Binding is done before any loop that reads playerStroke.Player.
            strokes.BindPlayers(result.PlayersParseData);
            
            List<Card> heroPocketCards = new List<Card>();
            bool sbPosterFound = false, bbPosterFound = false, straddlePosterFound = false;
            
            // Only posting, straddle and dealt-card lines are handled here; the first real action
            // ends the loop.
            foreach (PlayerStrokeReader playerStroke in strokes.PlayersStrokesUntilEnd())
            {
                // Antes are recorded only until a small-blind poster has been found.
                if (!sbPosterFound)
                {
                    playerStroke.Reader.On("ante", r => ReadAnte(r, result));
                }

                if (!sbPosterFound)
                {
                    playerStroke.Reader.On("small", r =>
                    {
                        sbPosterFound = true;
                        playerStroke.Player.PostedSmallBlind = true;
                    });
                }

                // A big blind is recognised only after the small blind, so a "big" line before it
                // is not taken as the blind.
                if (!bbPosterFound && sbPosterFound)
                {
                    playerStroke.Reader.On("big", r =>
                    {
                        bbPosterFound = true;
                        playerStroke.Player.PostedBigBlind = true;
                    });
                }

                if (!straddlePosterFound)
                {
                    playerStroke.Reader.On(" straddle ", r =>
                    {
                        straddlePosterFound = true;
                        playerStroke.Player.PostedStraddle = true;
                        // The straddle is fixed at twice the big blind, e.g. BB 0.5 → straddle
                        // 1.0.
                        result.Straddle = 2 * result.BBAmount;
                    });
                }

                // Once the big blind is known, further "posts" lines are out-of-turn posts and
                // "received card: [" lines give the hero's cards.
                if (bbPosterFound)
                {
                    playerStroke.Reader.On("posts", r => PostOnWrongPosition(r, playerStroke.Player, result))
                    .On("received card: [", r => ReadPocketCards(playerStroke, heroPocketCards, result));
                }

                if (playerStroke.Skip(1).Reader.Next("folds")
                    || playerStroke.Reader.Next("raises")
                    || playerStroke.Reader.Next("calls")
                    || playerStroke.Reader.Next("checks")
                    || playerStroke.Reader.Next("allin")
                    || playerStroke.Reader.Next("caps"))
                {
                    // When no big-blind amount was parsed, an all-in here is taken as the
                    // big-blind post and the loop goes on; any other action rewinds the stroke so
                    // that the action loop reads it again.
                    if (!result.BBAmount.HasValue && playerStroke.Reader.Next("allin"))
                    {
                        bbPosterFound = true;
                        playerStroke.Player.PostedBigBlind = true;
                    }
                    else
                    {
                        playerStroke.Reader.ReturnOnStart();
                        break;
                    }
                }
            }

            // Hero cards are set only when at least two were collected.
            if (heroPocketCards.Count >= 2)
            {
                result.PlayersParseData.First(x=>x.IsHero).PocketCards = new PocketCards(heroPocketCards);
            }
           

            // The preflop street is created first so that actions before any board line have a
            // street to go to.
            StreetParsedData streetData = new StreetParsedData {Street = Streets.Preflop};
            result.StreetsParseData.Add(streetData);
            strokes.OnStartsWith("Uncalled bet", r => OnUncalledBet(r, strokes));
            // The turn handler is only registered once a flop is seen, and the river handler once
            // a turn is seen; each reassigns streetData, so the actions that follow land on the
            // new street. Spaces are removed and "10" becomes "T", e.g. "10h 9d 2c" → "Th9d2c".
            strokes.OnStartsWith("*** F", r =>
            {
                streetData = result.AddNextStreet(r.Current.Skip(15).ReadUntil(']').Remove(" ").Replace("10", "T"));
                //turn
                strokes.OnStartsWith("*** T", r1 =>
                {
                    streetData = result.AddNextStreet(r1.Current.Skip(15).SkipAfter('[').ReadUntil(']').Remove(" ").Replace("10", "T"));
                    strokes.OnStartsWith("*** R", r2 => streetData = result.AddNextStreet(r2.Current.Skip(16).SkipAfter('[').ReadUntil(']').Remove(" ").Replace("10", "T")));

                });
            });

            // Actions are read up to a "----" stroke; an action is kept only if it is all-in,
            // capped, or has a type.
            foreach (ActionStrokeReader action in strokes.ActionStrokesUntil(r => r.Next("----")))
            {
                ActionParsedData parsedAct = ReadAction(action);
                if (parsedAct != null
                    && (parsedAct.IsAllin == true || parsedAct.IsCapped == true || parsedAct.Type != null))
                {
                    streetData.AddAction(parsedAct);
                }
            }

            // The rake is read from the stroke right after the action separator.
            strokes.Next().Skip(5).SkipAfter(' ').ReadRakeAfter(' ');

            bool summaryFound = false;
            foreach (PlayerStrokeReader playerStroke in strokes.PlayersStrokesUntilEnd())
            {
                // Shown cards in brackets are parsed as pocket cards, with "10" normalised to "T".
                playerStroke.Reader.On('[', r => playerStroke.Player.PocketCards = PocketCards.TryParse(r.ReadUntil(']').Remove(" ").Replace("10", "T")));

                playerStroke.ReadPotWonAtSdAfter("Collects:");

                // "Loses:" sets a negative AmountWon and skips the "Wins:" check for that stroke.
                if (playerStroke.Reader.ContainsNext("Loses:"))
                {
                    playerStroke.Player.AmountWon = -playerStroke.Reader.SkipAfter(':').ReadDouble();

                    summaryFound = true;
                    continue;
                }

                if (playerStroke.Reader.ContainsNext("Wins:"))
                {
                    playerStroke.Player.AmountWon = playerStroke.Reader.SkipAfter(':').ReadDouble();
                    summaryFound = true;
                    continue;
                }
            }

            // A hand with no "Wins:" or "Loses:" line in its summary is rejected.
            if (!summaryFound)
                throw new InvalidOperationException("Hand History is incomplete");

            result.CheckPlanetConverter();

            // Room is checked after CheckPlanetConverter; a PokerMaster room gets Yuan currency.
            if (result.Room == Rooms.PokerMaster)
                result.Currency = Currencies.Yuan;

            return result;
        }

        public HandLightParseResult LightParse(StringBuilder hh, IList<string> strks)
        {
            HandLightParseResult result = new HandLightParseResult(Rooms.WinningPokerNetwork, hh);

            WPNStrokesReader strokes = new WPNStrokesReader(strks);

            result.DatePlayed = strokes.First.Skip(17).ReadDateTime(_dateFormats);
            // Value throws when no game number can be read.
            result.GameNumber = strokes.Next().Skip(9).ReadLong().Value;

            string roomCode = null;
            // The room code is the text between the first space after '/' and the next '_'; it is
            // used only if it is shorter than six characters and is a known abbreviation.
            strokes.Current.SkipAfter('/').SkipAfter(' ').ReadUntil('_', out roomCode);
            if (roomCode != null && roomCode.Length < 6 && RoomsHelper.IsRoomAbbreviation(roomCode))
            {
                result.Room = RoomsHelper.RoomFromAbbreviation(roomCode);
                result.HhFormatRoom = Rooms.PokerStars;
            }

            List<PlayerParsedData> players =
                strokes.MoveNext().NextStartedWith("Seat ")
                .Select(a => ReadPlayerOnSeat(a, false))
                .ToList();

            strokes.BindPlayers(players);

            string sbNickname = null;
            // The first stroke containing "small" gives the small-blind nickname.
            foreach (PlayerStrokeReader playerStroke in strokes.PlayersStrokesUntilEnd())
            {
                if (playerStroke.Reader.ContainsNext("small"))
                {
                    sbNickname = playerStroke.Player.Nickname;
                    break;
                }
            }

            result.PlayersParseData = ParseHhHelper.GetPlayerLightParseData(
                strokes.Skip(2 + players.Count * 2)
                .ActionStrokesUntil(r => r.Next("***") || r.Next("---"))
                .Select(a => ReadAction(a, false))
                .NotNull().ToList(), sbNickname);

            return result;
        }

        private PlayerParsedData ReadPlayerOnSeat(StringReader a, bool readStack = true)
        {
            // A new PlayerSeatReader is created for every seat; readStack is false in LightParse.
            PlayerParsedData playerData = new PlayerSeatReader().ReadPlayerOnSeat(a, readStack);
            return playerData;
        }

        private static void ReadAnte(StringReader r, HandParseResult result)
        {
            // The largest ante seen is kept, e.g. 0.1 then 0.25 → 0.25.
            r.Skip(2).ReadDouble(x =>
            {
                if (!result.Ante.HasValue || result.Ante < x)
                    result.Ante = x;
            });
        }

        private static void PostOnWrongPosition(StringReader r, PlayerParsedData player, HandParseResult result)
        {
            // The amount is compared within 1e-6: equal to BB → big blind out of queue, equal to
            // SB → small blind, equal to BB+SB → both (SB 0.5, BB 1, post 1.5 → both); other
            // amounts set nothing.
            double amount = r.Skip(2).ReadDouble();

            if (DoubleExtensions.IsAlmostEqual(amount, result.BBAmount.Value, 1e-06))
            {
                player.PostedBigBlindOutOfQueue = true;
                return;
            }

            if (DoubleExtensions.IsAlmostEqual(amount, result.SBAmount.GetValueOrDefault(), 1e-06))
            {
                player.PostedSmallBlindOutOfQueue = true;
                return;
            }

            if (DoubleExtensions.IsAlmostEqual(amount, result.BBAmount.Value + result.SBAmount.Value, 1e-06))
            {
                player.PostedBigBlindOutOfQueue = true;
                player.PostedSmallBlindOutOfQueue = true;
            }
        }

        private static void ReadPocketCards(PlayerStrokeReader playerStroke, List<Card> heroPocketCards, HandParseResult result)
        {
            // An unreadable card is ignored; every card read marks the player as hero and sets
            // HeroName.
            Card card = playerStroke.Reader.ReadCardTenAsDigit();
            if (card == null)
                return;

            heroPocketCards.Add(card);
            playerStroke.Player.IsHero = true;
            result.HeroName = playerStroke.Player.Nickname;
        }

        private static void OnUncalledBet(StrokesReader r, WPNStrokesReader strokes)
        {
            // The returned amount is read at offset 13, after "Uncalled bet "; when no listed
            // player matches, nothing is set.
            r.Current.Skip(13).ReadDouble(x =>
            {
                PlayerParsedData player = r.Current.Skip(14).ReadPlayer(strokes.PlayersSorted);
                if (player != null)
                    player.ReturnedBet = x;
            });
        }

        private ActionParsedData ReadAction(ActionStrokeReader a, bool readAmount = true)
        {
            // An action is all-in, capped, or typed; a stroke whose type can't be read gives null.
            if (a.Reader.Skip(1).Next("allin"))
            {
                a.Action.IsAllin = true;
            }
            else if (a.Reader.Next("caps"))
            {
                a.Action.IsAllin = false;
                a.Action.IsCapped = true;
            }
            else
            {
                a.Action.IsAllin = false;
                a.ReadActionType();

                if (a.Action.Type == null)
                    return null;
            }

            // An amount is read from after '(' only for all-in, capped, or non-fold, non-check
            // actions, and only when readAmount is true.
            if (readAmount && (a.Action.IsAllin.Value || a.Action.IsCapped.HasValue || !a.Action.Type.Value.IsFoldOrCheck()))
                a.Action.Amount = a.Reader.SkipAfter('(').ReadDouble();

            return a.Action;
        }

        public IHHParser Clone()
        {
            // The parser has no instance state, so a new instance is a full copy.
            return new WPNParser();
        }
    }
}
