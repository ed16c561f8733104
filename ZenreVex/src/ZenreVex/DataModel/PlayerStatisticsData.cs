/*
 * Holds the accumulated poker statistics of one player, or of a group of alias players, keyed by
 * game type id, in two parallel sets: one for all hands and one for hero hands. Report, winnings
 * and tournament summaries sit alongside them. The protobuf-serialized dictionaries GameTypeDatas
 * and HerosGameTypeDatas are read directly by the plain getters and the aggregation methods. The
 * "Full" getters and the cached updates go through the separate GameTypeStatDataCache fields
 * instead. Many members lock the private _syncRoot. AddData and AddReportData merge further data
 * into this instance and return it for chaining.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using Common;
using ProtoBuf;
using ProtoBuf.Meta;

namespace ZenreVex.DataModel
{
    [ProtoContract]
    public partial class PlayerStatisticsData
    {
        /// <summary>
        /// These caches are not protobuf members and nothing in this class assigns them, so they
        /// must be set before the Full getters or the UpdateCached methods run.
        /// </summary>
        public GameTypeStatDataCache GameTypeStatDataCache;
        public GameTypeStatDataCache HerosGameTypeStatDataCache;
        public bool IsPartial;
        public bool IsChangedByAutoImport;
        /// <summary>
        /// A non-null list makes IsAlias true and switches Players to a provider over these entries
        /// instead of the single Player.
        /// </summary>
        public List<NicknameRoom> AliasPlayers;
        public uint Oid;

        /// <summary>
        /// Guards the dictionaries and caches in the methods that lock it; UpdateFilterStat locks
        /// the target StatData instead, and the plain getters take no lock.
        /// </summary>
        private readonly object _syncRoot = new object();

        [ProtoMember(1)]
        public NicknameRoom Player { get; set; }

        [ProtoMember(2)]
        public Dictionary<int, GameTypeStatData> GameTypeDatas;

        [ProtoMember(3)]
        public int TotalHandsCount;

        [ProtoMember(4)]
        public Dictionary<int, GameTypeStatData> HerosGameTypeDatas;

        [ProtoMember(6)]
        public PlayerReportData ReportData;

        [ProtoMember(7)]
        public PlayerWinningsSummary WinnningsSummary;

        [ProtoMember(9)]
        public PlayerTournamentSummaries TournamentSummaries;

        /// <summary>
        /// Holds the type model that RangeReseachTypeModel builds on first access and then reuses.
        /// </summary>
        static RuntimeTypeModel _rare;

        /// <summary>
        /// Builds a separate protobuf model that maps only fields 1 to 4 (player, game type data,
        /// total hands and hero data), so report, winnings and tournament members 6, 7 and 9 are
        /// left out of anything serialized with it. Passing false to Add maps only the listed
        /// fields rather than applying the default attribute-based mapping, and Compile prepares
        /// the serializer before the model is handed out.
        /// </summary>
        public static RuntimeTypeModel RangeReseachTypeModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (_rare == null)
                {
                    _rare = TypeModel.Create();
                    var s = _rare.Add(typeof(PlayerStatisticsData), false);
                    s.AddField(1, nameof(Player));
                    s.AddField(2, nameof(GameTypeDatas));
                    s.AddField(3, nameof(TotalHandsCount));
                    s.AddField(4, nameof(HerosGameTypeDatas));
                    _rare.Compile();
                }

                return _rare;
            }
        }

        public bool IsAlias { [MethodImpl(MethodImplOptions.NoInlining)] get => AliasPlayers != null; }

        /// <summary>
        /// A new provider object is built on every access, so callers should keep the result rather
        /// than reading the property in a loop.
        /// </summary>
        public IPlayersProvider Players { [MethodImpl(MethodImplOptions.NoInlining)] get => IsAlias ? new MultiplePlayerProvider(AliasPlayers) : new DataView.Controls.SinglePlayerProvider(Player); }

        /// <summary>
        /// Reads from GameTypeStatDataCache, not from GameTypeDatas, and returns null when the
        /// cache has no item for the game type or that item has no data for the filter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatData GetStatDataFull(int filterId, int gameTypeId)
        {
            StatData res = null;
            lock (_syncRoot)
            {
                var gameTypeData = GameTypeStatDataCache.GetItem(gameTypeId);
                if (gameTypeData != null)
                    res = gameTypeData.GetStatData(filterId);
            }
            return res;
        }

        /// <summary>
        /// Returns the cached item for the game type under the lock, which can be null when the
        /// cache has nothing for that id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameTypeStatData GetGameTypeDataFull(int gameTypeId)
        {
            GameTypeStatData res;
            lock (_syncRoot)
            {
                res = GameTypeStatDataCache.GetItem(gameTypeId);
            }

            return res;
        }

        /// <summary>
        /// Hero counterpart of GetStatDataFull, reading from HerosGameTypeStatDataCache with the
        /// same null results.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatData GetHerosStatDataFull(int filterId, int gameTypeId)
        {
            StatData res = null;
            lock (_syncRoot)
            {
                var gameTypeData = HerosGameTypeStatDataCache.GetItem(gameTypeId);
                if (gameTypeData != null)
                    res = gameTypeData.GetStatData(filterId);
            }
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameTypeStatData GetHerosGameTypeDataFull(int gameTypeId)
        {
            GameTypeStatData res;
            lock (_syncRoot)
            {
                res = HerosGameTypeStatDataCache.GetItem(gameTypeId);
            }

            return res;
        }

        /// <summary>
        /// Looks up exactly one key without locking and without adding subtypes; TryGetValue leaves
        /// the default null when the id is absent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual GameTypeStatData GetGameTypeData(int gameTypeId)
        {
            GameTypeStatData gameTypeStatData = null;
            GameTypeDatas.TryGetValue(gameTypeId, out gameTypeStatData);
            return gameTypeStatData;
        }

        /// <summary>
        /// Goes through the GetOrCreate extension on GameTypeDatas without taking _syncRoot, unlike
        /// the filter variants below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameTypeStatData GetGameTypeDateOrCreate(int gameTypeid)
        {
            return GameTypeDatas.GetOrCreate(gameTypeid);
        }

        /// <summary>
        /// Walks from game type to filter under _syncRoot using the short id as given, then wraps
        /// the result with ToFsd under the same short id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilterStatData GetFilterStatDataOrCreateByShortId(ushort filterShortId, int gameTypeId)
        {
            lock (_syncRoot)
            {
                return GameTypeDatas.GetOrCreate(gameTypeId)
                    .FiltersData.GetOrCreate(filterShortId).ToFsd(filterShortId);
            }
        }

        /// <summary>
        /// Converts filterId with GetFilterShortId and uses that one value both as the FiltersData
        /// key and for ToFsd, so results match GetFilterStatDataOrCreateByShortId for the same
        /// short id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilterStatData GetFilterStatDataOrCreate(int filterId, int gameTypeId)
        {
            lock (_syncRoot)
            {
                return GameTypeDatas.GetOrCreate(gameTypeId)
                    .FiltersData.GetOrCreate(filterId.GetFilterShortId()).ToFsd(filterId.GetFilterShortId());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual GameTypeStatData GetHerosGameTypeData(int gameTypeId)
        {
            GameTypeStatData gameTypeStatData = null;
            HerosGameTypeDatas.TryGetValue(gameTypeId, out gameTypeStatData);
            return gameTypeStatData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameTypeStatData GetHerosGameTypeDateOrCreate(int gameTypeid)
        {
            return HerosGameTypeDatas.GetOrCreate(gameTypeid);
        }

        /// <summary>
        /// Hero version of GetFilterStatDataOrCreate, working on HerosGameTypeDatas under the same
        /// lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilterStatData GetHerosFilterStatDataOrCreate(int filterId, int gameTypeId)
        {
            lock (_syncRoot)
            {
                return HerosGameTypeDatas.GetOrCreate(gameTypeId)
                    .FiltersData.GetOrCreate(filterId.GetFilterShortId()).ToFsd(filterId.GetFilterShortId());
            }
        }

        /// <summary>
        /// Locks only fsd.StatData, so updates to the same filter are serialized while different
        /// filters can update in parallel; this instance's own fields are not touched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateFilterStat(FilterStatData fsd, CheckFilterData checkData, bool allowDuplicatesInDiagrams = false)
        {
            lock (fsd.StatData)
            {
                fsd.StatData.Update(checkData, true, allowDuplicatesInDiagrams);
            }
        }

        /// <summary>
        /// Pushes one hand into every cached game type x for which the given game type IsSubtypeOf
        /// x. For example, with cached ids 3 and 5 where 5 is a subtype of 3, a hand for 5 updates
        /// both entries. Both gameTypeId and every cached key must be known to ConfigGameTypes, or
        /// InvalidOperationException is thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateCachedFilterStatData(ushort filterShortId, int gameTypeId, CheckFilterData checkData)
        {
            lock (_syncRoot)
            {
                var gameTypeOption =
                    ConfigGameTypes.I.FindGameType(gameTypeId) ??
                    throw new InvalidOperationException("No gametype with id = " + gameTypeId);
                foreach (var data in GameTypeStatDataCache.CachedItems
                    .Where(x => gameTypeOption.GameType.IsSubtypeOf(ConfigGameTypes.I.FindGameType(x.Key)?.GameType
                                                                    ?? throw new InvalidOperationException("No gametype with id = " + x.Key)))
                    .Select(x => x.Value))
                {
                    var statData = data.GetStatData(filterShortId);
                    if (statData != null)
                    {
                        statData.Update(checkData, true, allowDuplicatesInDiagrams: false);
                    }
                    else
                    {
                        // Update returns the StatData it changed, so a fresh StatData can be
                        // filled and stored in one step when the filter had no entry yet.
                        data.AddStatData(filterShortId, new StatData().Update(checkData, true, allowDuplicatesInDiagrams: false));
                    }
                }
            }
        }

        /// <summary>
        /// Hero version of UpdateCachedFilterStatData; it uses filterId as the key directly instead
        /// of converting it to a short id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateCachedHerosFilterStatData(int filterId, int gameTypeId, CheckFilterData checkData)
        {
            lock (_syncRoot)
            {
                var gameTypeOption = ConfigGameTypes.I.FindGameType(gameTypeId);
                foreach (var data in HerosGameTypeStatDataCache.CachedItems
                    .Where(x => gameTypeOption.GameType.IsSubtypeOf(ConfigGameTypes.I.FindGameType(x.Key).GameType))
                    .Select(x => x.Value))
                {
                    var statData = data.GetStatData(filterId);
                    if (statData != null)
                    {
                        statData.Update(checkData, true, allowDuplicatesInDiagrams: false);
                    }
                    else
                    {
                        data.AddStatData(filterId, new StatData().Update(checkData, true, allowDuplicatesInDiagrams: false));
                    }
                }
            }
        }

        /// <summary>
        /// Scans the configured game types with the requested tourney flag and keeps the one with
        /// the highest GetHandsCount, which includes subtypes. The strict greater-than means ties
        /// keep the type that comes first in configuration order, and a type with zero hands is
        /// never chosen, so the result is null when every count is zero. For example, with A at 100
        /// hands and B at 100, A wins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameTypeOption GetMajorGameType(bool isTourney)
        {
            lock (_syncRoot)
            {
                if (GameTypeDatas.Count == 0)
                    return null;

                int maxHands = 0;
                GameTypeOption majorGameType = null;
                foreach (var gt in ConfigGameTypes.I.GameTypes.Where(x => x.GameType.IsTourney == isTourney))
                {
                    int handsCount = GetHandsCount(gt.Id);
                    if (handsCount > maxHands)
                    {
                        maxHands = handsCount;
                        majorGameType = gt;
                    }
                }

                return majorGameType;
            }
        }

        /// <summary>
        /// Returns 0 when there is no data; otherwise it picks, among the stored keys, the id whose
        /// aggregated hand count is largest.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetMajorGameTypeId()
        {
            int res;
            lock (_syncRoot)
            {
                if (GameTypeDatas.Count == 0)
                {
                    res = 0;
                }
                else
                {
                    var kvp = GameTypeDatas.WithMaxValue(x => GetHandsCount(x.Key));
                    res = kvp.Key;
                }
            }

            return res;
        }

        /// <summary>
        /// Only ids that ConfigGameTypes treats as valid compete here, and the winner is read back
        /// through GetGameTypeDataFull, so the result comes from the cache rather than from
        /// GameTypeDatas. The nested lock on _syncRoot is re-entered by the same thread, which
        /// Monitor allows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameTypeStatData GetMajorData()
        {
            GameTypeStatData res;
            lock (_syncRoot)
            {
                if (GameTypeDatas.Count == 0)
                {
                    res = null;
                }
                else
                {
                    KeyValuePair<int, GameTypeStatData> kvp = GameTypeDatas.Where(x => ConfigGameTypes.I.IsGameTypeIdValid(x.Key)).WithMaxValue(x => GetHandsCount(x.Key));
                    res = GetGameTypeDataFull(kvp.Key);
                }
            }
            return res;
        }

        /// <summary>
        /// Adds the delta into the cash winnings under _syncRoot; WinnningsSummary must already be
        /// set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IncrementCashWinData(PlayerStatisticsWinData delta)
        {
            lock (_syncRoot)
            {
                WinnningsSummary.CashWinData.Add(delta);
            }
        }

        /// <summary>
        /// Sums HandsCount over the game type and all its configured subtypes, reading
        /// GameTypeDatas. Union drops repeated options, so none is counted twice. For example, type
        /// 1 with subtypes 2 and 3 and stored counts 1:10, 2:5 and 3 absent gives 15. An unknown id
        /// gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHandsCount(int gameTypeId)
        {
            var gameTypeOption = ConfigGameTypes.I.FindGameType(gameTypeId);
            if (gameTypeOption == null)
                return 0;

            var types = ConfigGameTypes.I.GetSubtypes(gameTypeOption);
            return gameTypeOption.ToIEnumerableWithSingleItem()
                .Union(types)
                .Sum(a => GetGameTypeData(a.Id)?.HandsCount ?? 0);
        }

        /// <summary>
        /// Same aggregation as GetHandsCount, summing AmountWon instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetAmountWon(int gameTypeId)
        {
            var gameTypeOption = ConfigGameTypes.I.FindGameType(gameTypeId);
            if (gameTypeOption == null)
                return 0;

            var types = ConfigGameTypes.I.GetSubtypes(gameTypeOption);
            return gameTypeOption.ToIEnumerableWithSingleItem()
                .Union(types)
                .Sum(a => GetGameTypeData(a.Id)?.AmountWon ?? 0);
        }

        /// <summary>
        /// Sums amount won and hands over every configured cash game type without adding subtypes,
        /// then scales to a rate per 100 hands. For example, 50 won over 2000 hands gives 50 * 100
        /// / 2000 = 2.5. It returns null when there are no hands, while the total still comes back
        /// through hands.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double? GetCashWinRate(out int hands)
        {
            hands = 0;
            double res = 0;
            foreach (var t in ConfigGameTypes.I.CashGameTypes.Select(a => GetGameTypeData(a.Id)).NotNull())
            {
                res += t.AmountWon;
                hands += t.HandsCount;
            }
            if (hands == 0)
                return null;

            return (res * 100) / hands;
        }

        /// <summary>
        /// Hero version of GetHandsCount, reading HerosGameTypeDatas through GetHerosGameTypeData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHerosHandsCount(int gameTypeId)
        {
            GameTypeOption gameTypeOption = ConfigGameTypes.I.FindGameType(gameTypeId);
            if (gameTypeOption == null)
                return 0;

            var types = ConfigGameTypes.I.GetSubtypes(gameTypeOption);
            return gameTypeOption.ToIEnumerableWithSingleItem()
                .Union(types)
                .Sum(a => GetHerosGameTypeData(a.Id)?.HandsCount ?? 0);
        }

        /// <summary>
        /// Creates ReportData on first use so a hand can be added to an instance loaded without
        /// report data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerStatisticsData Add(ReportHandData reportHandData)
        {
            if (ReportData == null)
            {
                ReportData = new PlayerReportData();
            }
            ReportData.Add(reportHandData);
            return this;
        }

        /// <summary>
        /// Merges psd into this instance without locking; both of psd's dictionaries must be
        /// non-null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerStatisticsData AddData(PlayerStatisticsData psd, bool ignoreReportData = false)
        {
            if (psd == null)
                throw new ArgumentNullException(nameof(psd));

            foreach (KeyValuePair<int, GameTypeStatData> pair in psd.GameTypeDatas)
            {
                if (GameTypeDatas.TryGetValue(pair.Key, out GameTypeStatData gameTypeStatData))
                {
                    gameTypeStatData.AddData(pair.Value);
                    continue;
                }

                // The object from psd is stored itself, so later changes through either instance
                // show up in both.
                GameTypeDatas.Add(pair.Key, pair.Value);
            }

            foreach (KeyValuePair<int, GameTypeStatData> pair in psd.HerosGameTypeDatas)
            {
                if (HerosGameTypeDatas.TryGetValue(pair.Key, out GameTypeStatData gameTypeStatData))
                {
                    gameTypeStatData.AddData(pair.Value);
                    continue;
                }

                HerosGameTypeDatas.Add(pair.Key, pair.Value);
            }

            TotalHandsCount += psd.TotalHandsCount;

            // With ignoreReportData set, winnings and tournament summaries stay untouched;
            // ReportData itself is not merged in either case.
            if (!ignoreReportData)
            {
                WinnningsSummary.CashWinData.Add(psd.WinnningsSummary.CashWinData);

                // When this instance has no summaries yet, it adopts psd's summaries object
                // instead of copying the entries.
                if (TournamentSummaries.Summaries.Count == 0)
                {
                    TournamentSummaries = psd.TournamentSummaries;
                }
                else
                {
                    TournamentSummaries.Add(psd.TournamentSummaries);
                }

                WinnningsSummary.TournamentsWinData.Add(psd.WinnningsSummary.TournamentsWinData);
            }

            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerStatisticsData AddReportData(List<ReportHandData> cashData, List<ReportHandData> tourneyDatas)
        {
            // Returns early only when both lists are non-null and empty. For example, with
            // cashData null and tourneyDatas empty, null == 0 is false, so ReportData is still
            // created but nothing is added.
            if (cashData?.Count == 0 && tourneyDatas?.Count == 0)
            {
                return this;
            }

            var rd = ReportData ?? (ReportData = new PlayerReportData());

            if (cashData != null && cashData.Count > 0)
            {
                rd.AddCashData(cashData);
            }

            if (tourneyDatas != null && tourneyDatas.Count > 0)
            {
                rd.AddTourneyData(tourneyDatas);
            }

            return this;
        }

        /// <summary>
        /// Reports false when ReportData or its tourney list is null, as well as when the list is
        /// empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasTourneyDatas()
        {
            lock (_syncRoot)
            {
                return ReportData?.TourneysDatas?.Any() ?? false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasCashDatas()
        {
            lock (_syncRoot)
            {
                return ReportData?.CashDatas?.Any() ?? false;
            }
        }
    }
}
