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
        [Initial]
        [Converter(typeof (ListLogConverter))]
        public List<PlayerInHand> Players {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return irw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { irw = value; }
        }

        [Initial]
        public double SBAmount {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return irx; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { irx = value; }
        }

        [LogIgnore]
        public List<StreetData> StreetDatas {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return iry; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { iry = value; }
        }

        [Initial]
        public IntPtr TableHwnd {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return irz; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { irz = value; }
        }

        [Initial]
        public string TableName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isa; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isa = value; }
        }

        [Initial]
        public int TableSize {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isb; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isb = value; }
        }

        [Initial]
        public string TableTitle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isc; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isc = value; }
        }

        [Dynamic]
        public bool SomebodyDidVip {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isd; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isd = value; }
        }

        [Dynamic]
        public bool IsInInitialState {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ise; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ise = value; }
        }

        public bool IsStartupDynamicHand {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isf; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isf = value; }
        }

        [Final]
        public int EstimatedPlayersCountInNextHand {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isg; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isg = value; }
        }

        [Initial]
        public bool SomebodyPostedBbOutOfQueue {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ish; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ish = value; }
        }

        [Initial]
        public PlayerInHand PlayerOnBB {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isi; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isi = value; }
        }

        [Initial]
        public PlayerInHand PlayerOnStraddle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isj; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isj = value; }
        }

        [Initial]
        public bool IsFishOnBb {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isk; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isk = value; }
        }

        [Initial]
        public bool IsFishOnSb {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isl; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isl = value; }
        }

        [Initial]
        public PlayerInHand HeroPlayerByConfig  {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ism; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ism = value; }
        }

        [Dynamic]
        public int PlayersLeftCount {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isn; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isn = value; }
        }

        [Initial]
        public PlayerInHand HeroPlayerSitOuted {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return iso; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { iso = value; }
        }

        [Initial]
        public SideSoftware SideSoftware {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isp; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isp = value; }
        }

        [Initial]
        public PlayerInHand FirstPlayerToAct {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isq; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isq = value; }
        }

        [Final]
        public bool HasAllinComparison {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isr; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isr = value; }
        }

        [Final]
        public double Rake {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return iss; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { iss = value; }
        }

        [Final]
        public bool ContainsRunItTwice {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ist; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ist = value; }
        }

        [Final]
        public HandTournamentInfo TournamentInfo {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isu; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isu = value; }
        }

        [Initial]
        public int? TableNumber {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isv; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isv = value; }
        }

        [Dynamic]
        public Positions? PositionOfFirstRaiser {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isw = value; }
        }

        public bool IsSpinNGo {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Room == Rooms.PokerStars && TableSize == 3 && IsTourney; }
        }

        public DynamicMessagesSequence DynamicMessage {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isx; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isx = value; }
        }

        public bool IsProcessed {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isy; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isy = value; }
        }

        [Initial]
        public bool IsAnonimousTable {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isz; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isz = value; }
        }

        [Initial]
        public HhConverters? Converter {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ita; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ita = value; }
        }

        [Initial]
        public Rooms HhFormatRoom {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return itb; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { itb = value; }
        }

        public bool IsAutoAllinAfterBlinds {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return itc; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { itc = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillFieldsFromParseResult(HandParseResult parsedData) {
            Room = parsedData.Room;
            HH = parsedData.Hh;
            DatePlayed = parsedData.DatePlayed ?? DateTime.Now;
            GameNumber = parsedData.GameNumber;
            SBAmount = parsedData.SBAmount ?? 0;
            BBAmount = parsedData.BBAmount ?? 0;
            Straddle = parsedData.Straddle ?? 0;
            BigBetAmount = parsedData.BigBetAmount;
            SmallBetAmount = parsedData.SmallBetAmount;
            Ante = parsedData.Ante ?? 0;
            Currency = parsedData.IsTourney == true ? Currencies.Chips : parsedData.Currency.HasValue && parsedData.Currency.Value != 0 ? parsedData.Currency.Value : Currencies.Dollar;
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
            TournamentInfo = HandTournamentInfo.FromParsedData(parsedData.TournamentInfo, parsedData.TableSize);
            TableNumber = parsedData.TableNumber;
            CapAmount = BBAmount * 20;

            Players = parsedData.PlayersParseData.ToList(PlayerInHand.FromParsedData);
            StreetDatas = parsedData.StreetsParseData.ToList(s => new StreetData(s));
            HasHero = parsedData.HeroName != null;
            Heroname = parsedData.HeroName;
            if ( HasHero )
                HeroPlayer = Players.First(x => x.IsHero);
            Converter = parsedData.Converter;
            HhFormatRoom = parsedData.HhFormatRoom;
        }
    }
}
