/*
 * Holds the per-hand state of a parsed poker hand, split out from the rest of the partial Hand
 * class. Almost every property is a thin wrapper over a private backing field, and most carry an
 * Initial, Dynamic or Final attribute; IsSpinNGo is the one computed value.
 * FillFieldsFromParseResult is where a HandParseResult becomes this state. It copies parsed values
 * across, replacing missing (null) values with defaults, then builds the player and street lists
 * and locates the hero. Computed members such as IsSpinNGo and CapAmount only give meaningful
 * results after that method has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Hud;
using ZenreVex.Poker;
using DynamicAttribute = ZenreVex.Common.DynamicAttribute;

namespace ZenreVex.ParseAndProcess
{
    public partial class Hand
    {
        /// <summary>
        /// Filled in FillFieldsFromParseResult with one PlayerInHand per parsed player entry,
        /// converted by PlayerInHand.FromParsedData. HeroPlayer is looked up in this list, so it
        /// must be assigned before that lookup.
        /// </summary>
        [Initial]
        [Converter(typeof (ListLogConverter))]
        public List<PlayerInHand> Players {
            // Every accessor in this file has NoInlining, so the JIT keeps each getter and setter
            // as a real call instead of folding it into the caller. Each one only reads or writes
            // its matching backing field.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _players; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _players = value; }
        }

        /// <summary>
        /// Set from the parsed small blind, and 0 when the parser supplies none.
        /// </summary>
        [Initial]
        public double SBAmount {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _sbAmount; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _sbAmount = value; }
        }

        /// <summary>
        /// Carries LogIgnore, unlike most other properties here. Built with one StreetData per
        /// parsed street, each made by the StreetData constructor.
        /// </summary>
        [LogIgnore]
        public List<StreetData> StreetDatas {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _streetDatas; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _streetDatas = value; }
        }

        [Initial]
        public IntPtr TableHwnd {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tableHwnd; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _tableHwnd = value; }
        }

        [Initial]
        public string TableName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tableName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _tableName = value; }
        }

        /// <summary>
        /// Taken from the parsed table size, or from EstimateTableSize when the parser has none.
        /// IsSpinNGo tests this value against 3.
        /// </summary>
        [Initial]
        public int TableSize {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tableSize; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _tableSize = value; }
        }

        [Initial]
        public string TableTitle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tableTitle; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _tableTitle = value; }
        }

        [Dynamic]
        public bool SomebodyDidVip {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _somebodyDidVip; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _somebodyDidVip = value; }
        }

        [Dynamic]
        public bool IsInInitialState {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isInInitialState; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isInInitialState = value; }
        }

        public bool IsStartupDynamicHand {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isStartupDynamicHand; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isStartupDynamicHand = value; }
        }

        [Final]
        public int EstimatedPlayersCountInNextHand {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _estimatedPlayersCountInNextHand; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _estimatedPlayersCountInNextHand = value; }
        }

        [Initial]
        public bool SomebodyPostedBbOutOfQueue {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _somebodyPostedBbOutOfQueue; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _somebodyPostedBbOutOfQueue = value; }
        }

        [Initial]
        public PlayerInHand PlayerOnBB {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _playerOnBB; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _playerOnBB = value; }
        }

        [Initial]
        public PlayerInHand PlayerOnStraddle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _playerOnStraddle; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _playerOnStraddle = value; }
        }

        [Initial]
        public bool IsFishOnBb {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isFishOnBb; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isFishOnBb = value; }
        }

        [Initial]
        public bool IsFishOnSb {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isFishOnSb; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isFishOnSb = value; }
        }

        [Initial]
        public PlayerInHand HeroPlayerByConfig  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _heroPlayerByConfig; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _heroPlayerByConfig = value; }
        }

        [Dynamic]
        public int PlayersLeftCount {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _playersLeftCount; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _playersLeftCount = value; }
        }

        [Initial]
        public PlayerInHand HeroPlayerSitOuted {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _heroPlayerSitOuted; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _heroPlayerSitOuted = value; }
        }

        [Initial]
        public SideSoftware SideSoftware {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _sideSoftware; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _sideSoftware = value; }
        }

        [Initial]
        public PlayerInHand FirstPlayerToAct {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _firstPlayerToAct; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _firstPlayerToAct = value; }
        }

        [Final]
        public bool HasAllinComparison {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hasAllinComparison; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _hasAllinComparison = value; }
        }

        [Final]
        public double Rake {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _rake; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _rake = value; }
        }

        [Final]
        public bool ContainsRunItTwice {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _containsRunItTwice; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _containsRunItTwice = value; }
        }

        /// <summary>
        /// Built from the raw parsed TableSize, which may be null, not from the estimated TableSize
        /// above.
        /// </summary>
        [Final]
        public HandTournamentInfo TournamentInfo {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tournamentInfo; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _tournamentInfo = value; }
        }

        [Initial]
        public int? TableNumber {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _tableNumber; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _tableNumber = value; }
        }

        /// <summary>
        /// Nullable, so null can stand for "not set", separate from any Positions value.
        /// </summary>
        [Dynamic]
        public Positions? PositionOfFirstRaiser {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _positionOfFirstRaiser; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _positionOfFirstRaiser = value; }
        }

        /// <summary>
        /// Read-only and computed on every call from Room, TableSize and IsTourney. It is true only
        /// when all three hold. For example, a PokerStars tourney with TableSize 3 gives true,
        /// while a 3-seat PokerStars cash table or a 6-seat PokerStars tourney gives false.
        /// </summary>
        public bool IsSpinNGo {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Room == Rooms.PokerStars && TableSize == 3 && IsTourney; }
        }

        public DynamicMessagesSequence DynamicMessage {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _dynamicMessage; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _dynamicMessage = value; }
        }

        public bool IsProcessed {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isProcessed; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isProcessed = value; }
        }

        [Initial]
        public bool IsAnonimousTable {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isAnonimousTable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isAnonimousTable = value; }
        }

        /// <summary>
        /// Nullable, copied straight from the parse result with no default.
        /// </summary>
        [Initial]
        public HhConverters? Converter {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _converter; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _converter = value; }
        }

        [Initial]
        public Rooms HhFormatRoom {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hhFormatRoom; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _hhFormatRoom = value; }
        }

        public bool IsAutoAllinAfterBlinds {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isAutoAllinAfterBlinds; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _isAutoAllinAfterBlinds = value; }
        }

        /// <summary>
        /// Must run before anything reads the derived values, because it assigns Room, TableSize
        /// and BBAmount, which IsSpinNGo and CapAmount depend on. Nullable parsed values fall back
        /// to 0, false or the current time, so none of the matching properties are left unset here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillFieldsFromParseResult(HandParseResult parsedData) {
            Room = parsedData.Room;
            HH = parsedData.Hh;
            // A hand with no parsed date is stamped with the local time at processing, not the
            // time the hand was played.
            DatePlayed = parsedData.DatePlayed ?? DateTime.Now;
            GameNumber = parsedData.GameNumber;
            SBAmount = parsedData.SBAmount ?? 0;
            BBAmount = parsedData.BBAmount ?? 0;
            Straddle = parsedData.Straddle ?? 0;
            BigBetAmount = parsedData.BigBetAmount;
            SmallBetAmount = parsedData.SmallBetAmount;
            Ante = parsedData.Ante ?? 0;
            // Tourney hands always get Chips, whatever currency was parsed. Otherwise the parsed
            // currency is used if present and nonzero, else Dollar. For example, a cash hand with
            // a null or zero parsed currency becomes Dollar, while a tourney hand whose parsed
            // currency is non-Dollar still becomes Chips.
            Currency = parsedData.IsTourney == true ? Currencies.Chips : parsedData.Currency.HasValue && parsedData.Currency.Value != 0 ? parsedData.Currency.Value : Currencies.Dollar;
            // EstimateTableSize receives the whole parse result and is only called when the parsed
            // size is null.
            TableSize = parsedData.TableSize ?? EstimateTableSize(parsedData);
            TableName = parsedData.TableName;
            Heroname = parsedData.HeroName;
            IsTourney = parsedData.IsTourney ?? false;
            IsOmaha = parsedData.IsOmaha ?? false;
            IsLimit = parsedData.IsLimit ?? false;
            IsZoom = parsedData.IsZoom ?? false;
            IsCap = parsedData.IsCap ?? false;
            IsPotLimit = parsedData.IsPotLimit ?? false;
            ButtonSeatNmb = parsedData.ButtonSeatNmb ?? 0;
            IsAnonimousTable = parsedData.IsAnonimousTable ?? false;
            ContainsRunItTwice = parsedData.ContainsRunItTwice ?? false;
            // Receives parsedData.TableSize rather than the TableSize property, so the estimate
            // from the line above never reaches it.
            TournamentInfo = HandTournamentInfo.FromParsedData(parsedData.TournamentInfo, parsedData.TableSize);
            TableNumber = parsedData.TableNumber;
            // Derived as 20 big blinds, so it has to follow the BBAmount assignment. For example,
            // BBAmount 0.5 gives CapAmount 10, and a missing big blind gives 0. The value is set
            // whatever IsCap holds.
            CapAmount = BBAmount * 20;

            // The player list is replaced, not merged, so any earlier players on this instance are
            // dropped.
            Players = parsedData.PlayersParseData.ToList(PlayerInHand.FromParsedData);
            StreetDatas = parsedData.StreetsParseData.ToList(s => new StreetData(s));
            // HasHero depends only on whether a hero name was parsed. When it is true, First
            // throws InvalidOperationException unless some player has IsHero set, so a parsed hero
            // name must come with a hero entry in PlayersParseData.
            HasHero = parsedData.HeroName != null;
            Heroname = parsedData.HeroName;
            if ( HasHero )
                HeroPlayer = Players.First(x => x.IsHero);
            // Converter and HhFormatRoom are copied last and nothing else in this method reads
            // them.
            Converter = parsedData.Converter;
            HhFormatRoom = parsedData.HhFormatRoom;
        }
    }
}
