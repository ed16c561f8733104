/*
 * Builds Hand objects from raw hand-history text (string or StringBuilder), from hand histories
 * stored in a database, from dynamic PartyPoker text, and from a live start-of-hand snapshot. The
 * text-based factories parse into a HandParseResult, construct a Hand from it and then, except for
 * the Unprocessed variant, call Process with a reg helper. The OrThrow and Unprocessed variants
 * let exceptions escape. The other text-based factories swallow HandProcessingException, log any
 * other exception as a warning, and return null. FromStartHandLive skips parsing and copies fields
 * across directly, while EstimateTableSize maps a parse result's highest seat number to a table
 * size.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ZenreVex.Common;
using ZenreVex.Poker;
using ZenreVex.Database;
using ZenreVex.Hud;
using ZenreVex.Model;
using JalriVo;
using Common;
using Gurock.SmartInspect;

namespace ZenreVex.ParseAndProcess
{
    public partial class Hand
    {
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Hand FromPartyPokerDynamicHhOrCatch(string hh, IRegHelper iRegHelper, IntPtr hWnd)
        {
            HandParseResult parseResult = ParseHelper.ParsePartyPokerDynamicOrCatch(hh);
            // A null parse result means the text could not be parsed, so no Hand is constructed.
            if (parseResult == null)
                return null;
            // HandProcessingException is dropped without logging, while any other exception is
            // logged through LogExceptionUnique at Warning level. Both paths fall through to
            // return null.
            try
            {
                // The hand is always built as dynamic, and iRegHelper is passed as given with no
                // DefaultRegHelper fallback, unlike the other processing factories.
                return new Hand(parseResult, true).Process(iRegHelper);
            }
            catch (HandProcessingException)
            {
            }
            catch (Exception e)
            {
                LogSessions.Main.LogExceptionUnique("in Hand.FromPartyPokerDynamicHhOrCatch", e, null, Level.Warning);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Hand FromHandHistory(string hh, IList<string> strokes = null, IRegHelper iRegHelper = null, Rooms? room = null, bool isDynamic = false)
        {
            // Wraps the string in a StringBuilder and forces isPartial to false. Exceptions are
            // caught by the StringBuilder overload.
            return FromHandHistory(new StringBuilder(hh), strokes, iRegHelper, room, isDynamic, isPartial: false);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static Hand FromHandHistoryOrThrow(string hh, IList<string> strokes = null, 
            IRegHelper iRegHelper = null, Rooms? room = null, bool isDynamic = false)
        {  
            var parseResult = HandParser.Parse(hh, strokes, room);
            // A null iRegHelper falls back to DefaultRegHelper, and parse or process failures
            // propagate to the caller.
            return new Hand(parseResult, isDynamic).Process(iRegHelper ?? DefaultRegHelper);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static Hand FromHandHistoryOrThrow(StringBuilder hh, IList<string> strokes = null, IRegHelper iRegHelper = null, Rooms? room = null, bool isDynamic = false)
        {
            var parseResult = HandParser.Parse(hh, strokes, room);
            return new Hand(parseResult, isDynamic).Process(iRegHelper ?? DefaultRegHelper);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static Hand FromHandHistoryUnprocessed(StringBuilder hh, IList<string> strokes = null, bool isPartial = false, Rooms? room = null)
        {
            // Missing strokes are derived from hh here, whereas the processing overloads hand a
            // null strokes list straight to the parser.
            var parseResult = HandParser.Parse(hh, strokes ?? hh.GetStrokes(), room);
            // Process is not called, so the caller receives a parsed but unprocessed, non-dynamic
            // Hand.
            return new Hand(parseResult, isDynamic: false, isPartial: isPartial);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static Hand FromHandHistory(StringBuilder hh, IList<string> strokes = null, IRegHelper iRegHelper = null, Rooms? room = null, bool isDynamic = false, bool isPartial = false)
        {
            try
            {
                var parseResult = HandParser.Parse(hh, strokes, room);
                return new Hand(parseResult, isDynamic, isPartial).Process(iRegHelper ?? DefaultRegHelper);
            }
            catch (HandProcessingException)
            {
            }
            catch (Exception e)
            {
                LogSessions.Main.LogExceptionUnique("in Hand.FromHandHistory", e, null, Level.Warning);
            }
            return null;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public static Hand FromDatabaseHh(int handDatabaseId, Rooms room, string hh, 
            IRegHelper iRegHelper = null, List<string> hhStrokes = null)
        {
            // The BOM is stripped for the parsed text and again for stroke splitting when
            // hhStrokes is null. IdInDatabase is set by the initializer before Process runs, so
            // processing sees the database id.
            try
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                return new Hand(HandParser.Parse(new StringBuilder(hh.RemoveBOM()), hhStrokes ?? hh.RemoveBOM().GetStrokes(), room), false)
                       {IdInDatabase = handDatabaseId}.Process(iRegHelper ?? DefaultRegHelper);
            }
            catch (HandProcessingException)
            {
            }
            catch (Exception e)
            {
                LogSessions.Main.LogExceptionUnique("in Hand.FromDatabaseHh", e, null, Level.Warning);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Hand FromStartHandLive(StartHandLive startHand)
        {
            if (startHand == null)
                throw new ArgumentNullException(nameof(startHand));

            // Live snapshot fields are copied one-to-one. The hand is marked dynamic, partial and
            // live because no full history exists yet.
            var hand = new Hand();
            {
                hand.IsDynamic = true;
                hand.IsPartial = true;
                hand.IsLive = true;
                hand.Room = (Rooms)startHand.RoomId;
                hand.DatePlayed = startHand.Date;
                hand.GameNumber = startHand.GameNumber;
                hand.SBAmount = startHand.SBAmount;
                hand.BBAmount = startHand.BBAmount;
                hand.Ante = startHand.Ante;
                hand.Straddle = startHand.Straddle;
                hand.Currency = startHand.Currency.ToCurrencies();
                hand.TableSize = startHand.TableSize;
                hand.TableName = startHand.TableName;
                hand.Heroname = startHand.Hero?.Nickname;
                hand.IsTourney = startHand.IsTourney;
                hand.IsOmaha = startHand.IsOmaha;
                hand.IsLimit = startHand.IsLimit;
                hand.IsZoom = startHand.IsZoom;
                hand.IsCap = startHand.IsCap;
                hand.IsPotLimit = startHand.IsPotLimit;
                // With no dealer found in the snapshot, the button seat falls back to 0.
                hand.ButtonSeatNmb = startHand.FindDealer()?.SeatNmb ?? 0;
                hand.HasHero = startHand.HasHero;
                hand.Players = startHand.Seats.Select(x => PlayerInHand.FromPlayerInfoLive(x)).ToList();
            }
            // This runs after the fields above are set because the helper reads the hand. A null
            // result becomes Unrecognized.
            hand.GameTypeOption = GameTypeHelper.GetGameTypeOption(hand) ?? GameTypeOption.Unrecognized;
            if (startHand.HasHero)
            {
                hand.Heroname = startHand.Hero.Nickname;
                // The hero is matched by exact nickname, so HeroPlayer stays null if no seat
                // carries that name.
                hand.HeroPlayer = hand.Players.FirstOrDefault(x => x.Nickname == hand.Heroname);
            }
            return hand;
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int EstimateTableSize(HandParseResult parseResult)
        {
            // Every room other than WinningPokerNetwork is treated as a 10-seat table without
            // inspecting seats.
            if (parseResult.Room != Rooms.WinningPokerNetwork)
                return 10;
            // Seat numbers are rounded up to a standard size. For example, a highest seat of 2
            // gives 2, 5 gives 6, 7 gives 9, and 12 gives 10.
            var maxSeat = parseResult.PlayersParseData.Max(x => x.SeatNmb);
            if (maxSeat == 2)
                return 2;
            if (maxSeat <= 6)
                return 6;
            if (maxSeat <= 9)
                return 9;
            return 10;
        }

        #endregion
    }
}
