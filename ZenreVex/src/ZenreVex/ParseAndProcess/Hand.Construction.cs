using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenreVex.Database;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public partial class Hand
    {
        private List<PlayerInHand> irw;
        private double irx;
        private List<StreetData> iry;
        private IntPtr irz;
        private string isa;
        private int isb;
        private string isc;
        private bool isd;
        private bool ise;
        private bool isf;
        private int isg;
        private bool ish;
        private PlayerInHand isi;
        private PlayerInHand isj;
        private bool isk;
        private bool isl;
        private PlayerInHand ism;
        private int isn;
        private PlayerInHand iso;
        private SideSoftware isp;
        private PlayerInHand isq;
        private bool isr;
        private double iss;
        private bool ist;
        private HandTournamentInfo isu;
        private int? isv;
        private Positions? isw;
        private DynamicMessagesSequence isx;
        private bool isy;
        private bool isz;
        private HhConverters? ita;
        private Rooms itb;
        private bool itc;

        /// <summary>
        /// The parser selector the hands are parsed by (hMain).
        /// </summary>
        private static ParseHelper itd => hMain;

        /// <summary>
        /// The reg helper a hand is processed with when none is given (_helper).
        /// </summary>
        private static IRegHelper ite => _helper;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Hand()
        {
            Players = new List<PlayerInHand>();
            StreetDatas = new List<StreetData>();
            FoldedPlayers = new List<PlayerInHand>();
            DicNickname_IsReg = new Dictionary<string, bool>();
        }

        /// <summary>
        /// The hand as parsed, not processed yet: isDynamic when it is read while played, isPartial when
        /// it is cut before its end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Hand(HandParseResult parseResult, bool isDynamic, bool isPartial = false) : this()
        {
            ParseResult = parseResult ?? throw new ArgumentNullException(nameof(parseResult));
            IsDynamic = isDynamic;
            IsPartial = isPartial;
            FillFieldsFromParseResult(parseResult);
            foreach (var player in Players)
                player.FillBlinds(SBAmount, BBAmount, Ante);
            GameTypeOption = GameTypeHelper.GetGameTypeOption(this) ?? GameTypeOption.Unrecognized;
        }

        /// <summary>
        /// The players still in the hand when a street starts have seen it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPlayerLeftCountByStreet(KeyValuePair<string, CurrentActionData> playerData)
        {
            playerData.Value.Player.LastSeenStreet = LastStreet;
        }
    }
}
