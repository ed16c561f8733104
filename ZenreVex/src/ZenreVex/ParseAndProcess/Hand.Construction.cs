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
        private List<PlayerInHand> _players;
        private double _sbAmount;
        private List<StreetData> _streetDatas;
        private IntPtr _tableHwnd;
        private string _tableName;
        private int _tableSize;
        private string _tableTitle;
        private bool _somebodyDidVip;
        private bool _isInInitialState;
        private bool _isStartupDynamicHand;
        private int _estimatedPlayersCountInNextHand;
        private bool _somebodyPostedBbOutOfQueue;
        private PlayerInHand _playerOnBB;
        private PlayerInHand _playerOnStraddle;
        private bool _isFishOnBb;
        private bool _isFishOnSb;
        private PlayerInHand _heroPlayerByConfig;
        private int _playersLeftCount;
        private PlayerInHand _heroPlayerSitOuted;
        private SideSoftware _sideSoftware;
        private PlayerInHand _firstPlayerToAct;
        private bool _hasAllinComparison;
        private double _rake;
        private bool _containsRunItTwice;
        private HandTournamentInfo _tournamentInfo;
        private int? _tableNumber;
        private Positions? _positionOfFirstRaiser;
        private DynamicMessagesSequence _dynamicMessage;
        private bool _isProcessed;
        private bool _isAnonimousTable;
        private HhConverters? _converter;
        private Rooms _hhFormatRoom;
        private bool _isAutoAllinAfterBlinds;

        /// <summary>
        /// The parser selector the hands are parsed by (hMain).
        /// </summary>
        private static ParseHelper HandParser => hMain;

        /// <summary>
        /// The reg helper a hand is processed with when none is given (_helper).
        /// </summary>
        private static IRegHelper DefaultRegHelper => _helper;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Hand()
        {
            // Lists start empty rather than null, so lookups can enumerate them before any
            // parsing.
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
            // A null result throws before any field is touched.
            ParseResult = parseResult ?? throw new ArgumentNullException(nameof(parseResult));
            IsDynamic = isDynamic;
            IsPartial = isPartial;
            FillFieldsFromParseResult(parseResult);
            // This runs after FillFieldsFromParseResult, so FillBlinds reads the players and the
            // SB, BB and ante amounts taken from this parse result.
            foreach (var player in Players)
                player.FillBlinds(SBAmount, BBAmount, Ante);
            // This is given the whole hand, so it stays last. A null result is stored as
            // Unrecognized.
            GameTypeOption = GameTypeHelper.GetGameTypeOption(this) ?? GameTypeOption.Unrecognized;
        }

        /// <summary>
        /// The players still in the hand when a street starts have seen it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPlayerLeftCountByStreet(KeyValuePair<string, CurrentActionData> playerData)
        {
            // Stores whatever LastStreet holds at call time, so call this only after LastStreet
            // has moved to the street being started.
            playerData.Value.Player.LastSeenStreet = LastStreet;
        }
    }
}
