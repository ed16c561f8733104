/*
 * Data containers for per-player notes and poker statistics keyed by filter ids; most are marked
 * for protobuf serialization. GameTypeStatData maps a ushort filter short id to a StatData and
 * keeps running totals of hands and amount won. It can look entries up by short id or by long int
 * id, merge another instance in two different ways, and split itself into chunks and rebuild from
 * them. IdExtentions converts between long and short ids through repositories taken from Workflow.
 * CasesOppsNextData and BaseStats hold counts and derive averages or percentages from them.
 * CheckFilterData carries the context for checking a filter against one hand.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Common;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ProtoBuf;
using KellermanSoftware.CompareNetObjects;
using System.Runtime.CompilerServices;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Notes stored for one player in a room. The ProtoMember numbers are wire tags, so renumbering
    /// them would stop stored data from mapping to the same fields.
    /// </summary>
    [ProtoContract]
    public class PlayerNotes
    {
        [ProtoMember(1)]
        public NicknameRoom Player;
        
        [ProtoMember(2)]
        public List<Note> Notes;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEmpty()
        {
            // True when there are no notes, or when every note's NoteBoxData is null or itself
            // reports empty. For example, one note with a null box and one with an empty box make
            // the whole set empty. Notes must be non-null because Count is read first.
            return Notes.Count == 0 || !Notes.Any(x => x.NoteBoxData != null && !x.NoteBoxData.IsEmpty());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEmptyExceptStatNotes()
        {
            // Same test, but only notes with FilterId 0 can make the set non-empty. A player whose
            // only filled note has FilterId 5 is reported empty here, though IsEmpty would return
            // false.
            return Notes.Count == 0 || !Notes.Any(x => x.NoteBoxData != null && !x.NoteBoxData.IsEmpty() && x.FilterId == 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HashSet<int> GetFilterIdsWithNotes()
        {
            // Collects every note's FilterId, including notes whose box is empty or null, unlike
            // the two emptiness checks above.
            return Notes.Select(x => x.FilterId).Distinct().ToHashSet();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Note> GetNotes(Guid noteGroupId)
        {
            // Builds a new list, which is empty when no note has that group id.
            return Notes.Where(x => x.NoteGroupId == noteGroupId).ToList();
        }
    }

    /// <summary>
    /// Accumulates case and opportunity counts, optional next-hero-action statistics and summed
    /// profit for one item identified by Id.
    /// </summary>
    [ProtoContract]
    public class CasesOppsNextData : ICloneable<CasesOppsNextData>
    {
        [ProtoMember(1)]
        public byte Id;

        [ProtoMember(2)]
        public CasesOpps CaseOpps;

        [ProtoMember(3)]
        public NextHerosActionsStatData NextHerosAction;

        [ProtoMember(4)]
        public double ActionProfit;

        /// <summary>
        /// Total profit divided by the number of cases. For example, a profit of 30 over 4 cases
        /// gives 7.5.
        /// </summary>
        public double ActionProfitAverage => ActionProfit / CaseOpps.Cases;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NextHerosActionsStatData GetOrCreateNextAction()
        {
            // Lazily created and then kept, so callers can add to it without a null check.
            if (NextHerosAction == null)
            {
                NextHerosAction = new NextHerosActionsStatData();
            }

            return NextHerosAction;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CasesOppsNextData AddData(CasesOppsNextData data)
        {
            // AddData mutates this instance and returns it for chaining. Counts and profit are
            // summed field by field.
            CaseOpps.Cases += data.CaseOpps.Cases;
            CaseOpps.Opps += data.CaseOpps.Opps;

            if (data.NextHerosAction != null)
            {
                if (NextHerosAction != null)
                {
                    NextHerosAction.AddData(data.NextHerosAction);
                }
                else
                {
                    // A clone rather than the same reference, so later merges into this instance
                    // do not alter the source's next-action data.
                    NextHerosAction = data.NextHerosAction.Clone();
                }
            }

            ActionProfit += data.ActionProfit;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CasesOppsNextData Clone()
        {
            // Builds an instance that has only Id set, then merges this one into it through
            // AddData. Because of the else branch of AddData, the copy gets its own clone of
            // NextHerosAction instead of sharing it.
            return new CasesOppsNextData
            {
                Id = Id
            }.AddData(this);
        }
    }

    /// <summary>
    /// Raw preflop counters with percentage getters. Each getter returns 0 when its case count is
    /// zero or negative.
    /// </summary>
    public class BaseStats
    {
        public int Hands;
        public int VpipCases;
        public int PfrCases;
        /// <summary>
        /// Для vpip когда заходил в игру, для pfr когда он raised или limpe-reraised
        /// </summary>
        public int VpipOpps;
        /// <summary>
        /// Сколько раз limped or limped-reraised
        /// </summary>
        public int LimpCases;
        /// <summary>
        /// Сколько раз limp-able action (limped or limp-reraise or raised or raised-limped)
        /// </summary>
        public int LimpOpps;

        public double Vpip
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (VpipCases <= 0)
                {
                    return 0;
                }
                // For example, 12 VPIP cases over 40 opportunities gives 30.0.
                return VpipCases * 100.0 / VpipOpps;
            }
        }

        public double Pfr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (PfrCases <= 0)
                {
                    return 0;
                }
                // PFR is divided by VpipOpps as well: 8 cases over 40 opportunities gives 20.0.
                return PfrCases * 100.0 / VpipOpps;
            }
        }

        public double Limp
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (LimpCases <= 0)
                {
                    return 0;
                }
                // For example, 3 limp cases over 20 limp opportunities gives 15.0.
                return LimpCases * 100.0 / LimpOpps;
            }
        }
    }

    /// <summary>
    /// Everything needed to evaluate one filter against one hand: the hit action, the next hero and
    /// villain actions, the hit card groups, the players and the bet-sizing checks.
    /// </summary>
    public class CheckFilterData
    {
        public HitCaseOpp HitCaseOpp;
        /// <summary>
        /// Private cards
        /// </summary>
        public List<ushort> HitedGroups;
        /// <summary>
        /// Board
        /// </summary>
        public List<ushort> HitedBoardGroups;
        public bool IsVsHero;
        /// <summary>
        /// Действие после интересующего. Равно нулю, если нету.
        /// </summary>
        public ActionTypes? NextHerosActionType;
        public ActionTypes? NextVillainsActionType;
        public ActionInHand NextHerosAction;
        public ActionInHand NextVillainsAction;
        /// <summary>
        /// Действие интересующее фильтром row или villain.
        /// </summary>
        public ActionTypes HitedActionType;
        /// <summary>
        /// Полная информация о действии.
        /// </summary>
        public ActionInHand HitedAction;
        /// <summary>
        /// Action is done on preflop
        /// </summary>
        public bool IsPreflopFilter;
        public Hand Hand;
        /// <summary>
        /// Player who is interest of some filter
        /// </summary>
        public PlayerInHand PlayerInHand;

        public int DaysToKeepExtraStat;
        public ActionTypes? LastHerosActionTypeInFilter;

        public List<PlayerInHand> PlayersInHand;
        public double ActionProfit;
        public double AmountWon;

        public Filter Filter;
        public ushort FilterShortId;

        public List<BetSizingCheckData> BetSizingData;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CheckFilterData Clone()
        {
            // Shallow copy: the lists, Hand, Filter and the action objects are shared with the
            // original, so changing them through either instance affects both. ActionProfit and
            // FilterShortId are not copied and keep their defaults in the clone.
            return new CheckFilterData
            {
                HitCaseOpp = this.HitCaseOpp,
                HitedGroups = HitedGroups,
                HitedBoardGroups = HitedBoardGroups,
                IsVsHero = IsVsHero,
                NextHerosActionType = NextHerosActionType,
                NextVillainsActionType = NextVillainsActionType,
                NextHerosAction = NextHerosAction,
                NextVillainsAction = NextVillainsAction,
                HitedActionType = HitedActionType,
                HitedAction = HitedAction,
                IsPreflopFilter = IsPreflopFilter,
                Hand = Hand,
                PlayerInHand = PlayerInHand,
                DaysToKeepExtraStat = DaysToKeepExtraStat,
                LastHerosActionTypeInFilter = LastHerosActionTypeInFilter,
                PlayersInHand = PlayersInHand,
                Filter = Filter,
                BetSizingData = BetSizingData,
                AmountWon = AmountWon
            };
        }
    }

    public partial class BetSizingCheckData
    {
        public int Id;
        public BetSizingOption BetSizingOption;
        public bool Case;
        public bool Opp;
    }

    /// <summary>
    /// Extension methods that translate between long int ids and the ushort short ids used as
    /// dictionary keys.
    /// </summary>
    public static class IdExtentions
    {
        private static readonly FilterIdRepository FilterIdRepository;
        private static readonly FilterGroupsIdRepository FilterGroupsIdRepository;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort GetFilterShortId(this int filterId)
        {
            // The result for an id the repository does not know depends entirely on
            // FilterIdRepository.
            return FilterIdRepository.GetShort(filterId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort GetFilterGroupShortId(this int filterGroupId)
        {
            return FilterGroupsIdRepository.GetShort(filterGroupId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetFilterGroupLongId(this ushort filterGroupShortId)
        {
            return FilterGroupsIdRepository.GetLongId(filterGroupShortId);
        }

        /// <summary>
        /// В нормальной работе статдаты высчитываются до создания фильтров, так что они валятся в работу этим методом
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static IdExtentions()
        {
            // Runs once, on first use of any member, and caches both repositories in readonly
            // fields. Workflow must be able to supply them by then; an exception here would make
            // every extension on this type fail for the rest of the process.
            FilterIdRepository = Workflow.Get<FilterIdRepository>();
            FilterGroupsIdRepository = Workflow.Get<FilterGroupsIdRepository>();
        }
    }

    [ProtoContract]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class GameTypeStatData
    {
        /// <summary>
        /// Фильтр ИД : Стат дата
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<ushort, StatData> FiltersData;
        [ProtoMember(2)]
        public int HandsCount { get; set; }
        [ProtoMember(3)]
        public float AmountWon { get; set; }

        /// <summary>
        /// Amount won per hand, times 100. For example, 50 won over 1000 hands gives 5.
        /// </summary>
        public double WinRate => AmountWon / HandsCount * 100;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatData GetStatData(ushort filterShortId)
        {
            // Returns null instead of throwing when the filter has no data.
            if (FiltersData.TryGetValue(filterShortId, out var statData))
            {
                return statData;
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual StatData GetStatData(int filterId)
        {
            // The long id is turned into its short key before the lookup, because FiltersData is
            // keyed by short ids.
            var filterShortId = filterId.GetFilterShortId();

            if (FiltersData.TryGetValue(filterShortId, out var statData))
            {
                return statData;
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatData GetRequiredStatData(RequiredStats requiredStat)
        {
            // The enum value is treated as a long filter id and converted like any other.
            return GetStatData((int)requiredStat);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddStatData(ushort filterShortId, StatData statData)
        {
            // Dictionary.Add throws on a key that already exists. Use AddData or CombineWith to
            // merge into existing entries.
            FiltersData.Add(filterShortId, statData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddStatData(int filterId, StatData statData)
        {
            FiltersData.Add(filterId.GetFilterShortId(), statData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetOpportunities(int filterId)
        {
            var filterShortId = filterId.GetFilterShortId();

            // Returns 0 when the filter has no entry.
            if (FiltersData.TryGetValue(filterShortId, out var statData))
            {
                return statData.Opportunities;
            }

            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameTypeStatData AddData(GameTypeStatData gameTypeStatData)
        {
            // Existing entries are merged in place. A missing key stores the other instance's
            // StatData object itself, so both containers then share it, and later merges into this
            // one also change the other's data.
            foreach (var kvp in gameTypeStatData.FiltersData)
            {
                if (FiltersData.TryGetValue(kvp.Key, out var statData))
                {
                    statData.AddData(kvp.Value);
                }
                else
                {
                    FiltersData.Add(kvp.Key, kvp.Value);
                }
            }

            HandsCount += gameTypeStatData.HandsCount;
            AmountWon += gameTypeStatData.AmountWon;

            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameTypeStatData CombineWith(GameTypeStatData gameTypeStatData)
        {
            foreach (var kvp in gameTypeStatData.FiltersData)
            {
                if (FiltersData.TryGetValue(kvp.Key, out var statData))
                {
                    statData.AddData(kvp.Value);
                }
                else
                {
                    // Unlike AddData, a missing key gets a fresh StatData filled by AddData, so
                    // this instance never shares StatData objects with the source.
                    statData = new StatData();
                    statData.AddData(kvp.Value);
                    FiltersData.Add(kvp.Key, statData);
                }
            }

            HandsCount += gameTypeStatData.HandsCount;
            AmountWon += gameTypeStatData.AmountWon;

            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameTypeStatData IncrementAmountWon(double amountWon)
        {
            // The double is narrowed to float to match AmountWon.
            AmountWon += (float)amountWon;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameTypeStatData IncrementHandsCount(int hands = 1)
        {
            HandsCount += hands;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<GameTypeStatData> SplitOn(int chunksCount)
        {
            // Only the first chunk carries the hand and amount totals, so summing the chunks back
            // does not count them more than once. For example, with 3 chunks and HandsCount 100,
            // the chunks carry 100, 0 and 0, which sum to 100.
            bool hasAmountWon = false;

            // This is a lazy iterator, so chunks are produced only as the caller enumerates them.
            // Each chunk dictionary is assigned directly, not copied.
            foreach (var chunk in FiltersData.SplitOn(chunksCount))
            {
                var newGameTypeStatData = new GameTypeStatData
                {
                    FiltersData = chunk
                };

                if (!hasAmountWon)
                {
                    hasAmountWon = true;
                    newGameTypeStatData.AmountWon = AmountWon;
                    newGameTypeStatData.HandsCount = HandsCount;
                }

                yield return newGameTypeStatData;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GameTypeStatData FromSplitedData(IEnumerable<GameTypeStatData> datas)
        {
            var gameTypeStatData = new GameTypeStatData();

            // Totals from all chunks are summed, and every entry is added with Add, so the chunks
            // must have disjoint keys or Add throws. StatData objects are reused, not copied.
            foreach (var data in datas)
            {
                gameTypeStatData.HandsCount += data.HandsCount;
                gameTypeStatData.AmountWon += data.AmountWon;

                foreach (var kvp in data.FiltersData)
                {
                    gameTypeStatData.FiltersData.Add(kvp.Key, kvp.Value);
                }
            }

            return gameTypeStatData;
        }
    }

    [ProtoContract]
    public struct FilterStatData
    {
        /// <summary>
        /// Pairs a short filter id with its StatData. Its fields carry no ProtoMember tags.
        /// </summary>
        public FilterStatData(ushort filterShortId, StatData statData)
        {
            FilterShortId = filterShortId;
            StatData = statData;
        }

        public ushort FilterShortId;
        public StatData StatData;
    }
}
