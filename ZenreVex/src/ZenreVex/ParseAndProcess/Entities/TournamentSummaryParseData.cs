/*
 * Plain data classes that describe one tournament summary and each player's result in it, marked
 * for protobuf-net serialization by tag number. A TournamentSummaryParseData owns a list of
 * PlayerTournamentSummaryParseData, and TournamentSummarySaveData pairs one parse result with the
 * summary's raw text.
 */
using System;
using System.Collections.Generic;
using ZenreVex.Poker;
using ProtoBuf;

#pragma warning restore 1591

namespace ZenreVex.ParseAndProcess.Entities
{
    [ProtoContract]
    public class TournamentSummaryParseData 
    {
        [ProtoMember(1)]
        public long TournamentId { get; set; }

        [ProtoMember(2)]
        public Rooms Room { get; set; }

        [ProtoMember(3)]
        public double BuyIn { get; set; }

        [ProtoMember(4)]
        public double Rake { get; set; }

        [ProtoMember(5)]
        public Currencies Currency { get; set; }

        [ProtoMember(6)]
        public int TotalPlayers { get; set; }

        [ProtoMember(7)]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Fields and properties alike are serialized by their tags; this list may be null when no
        /// players are set.
        /// </summary>
        [ProtoMember(9)]
        public List<PlayerTournamentSummaryParseData> PlayerDatas;

        [ProtoMember(10)]
        public bool IsImportedFromPT4;

        [ProtoMember(11)]
        public bool IsSatellite { get; set; }

        [ProtoMember(12)]
        public string UniqueTournamentName;

        /// <summary>
        /// Computed on each read and not serialized, as it has no tag: a buy-in of 10 with rake of
        /// 1 gives 11.
        /// </summary>
        public double BuyInWithRake => BuyIn + Rake;
    }

    [ProtoContract]
    public class PlayerTournamentSummaryParseData
    {
        [ProtoMember(1)]
        public string Nickname { get; set; }

        [ProtoMember(2)]
        public int Place { get; set; }

        [ProtoMember(3)]
        public double Prize { get; set; }

        /// <summary>
        /// protobuf-net skips zero-valued members by default, so without IsRequired a real count of
        /// 0 would be left out, and deserializing would leave the initializer's 1.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public int EntriesCount { get; set; } = 1;

        [ProtoMember(5)]
        public bool IsHero { get; set; }

        [ProtoMember(6)]
        public bool IsSatelliteWinner { get; set; }
    }

    /// <summary>
    /// Carries no protobuf attributes, so protobuf-net does not serialize it.
    /// </summary>
    [Obsolete]
    public class TournamentSummaryLightParseData
    {
        public long TournamentId { get; set; }

        public Rooms Room { get; set; }

        public DateTime? DateStarted { get; set; }

        public string SummaryText { get; set; }
    }

    public partial class TournamentSummarySaveData
    {
        public TournamentSummaryParseData ParseData;

        public string SummaryText;
    }
}
