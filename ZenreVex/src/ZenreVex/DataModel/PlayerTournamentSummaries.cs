/*
 * Keeps one PlayerTournamentSummary per tournament id for a player and updates it from several
 * sources. Hands raise the hand count and widen the date range, winnings and bounty events add
 * prize money, and rebuy events add rebuys. A parsed tournament summary overwrites place, prize
 * and rebuys with final figures. Each updating method creates the entry the first time it sees a
 * tournament id, so calls can arrive in any order. The methods lock syncObject, and Add merges
 * another collection into this one.
 */
namespace ZenreVex.DataModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Common;
    using ZenreVex.ParseAndProcess;
    using ZenreVex.ParseAndProcess.Entities;
    using JetBrains.Annotations;
    using ProtoBuf;

    [ProtoContract]
    public partial class PlayerTournamentSummaries
    {
        /// <summary>
        /// Keyed by tournament id; every entry the methods below create stores that same id in
        /// TournamentId.
        /// </summary>
        [ProtoMember(01)]
        public Dictionary<long, PlayerTournamentSummary> Summaries;
        /// <summary>
        /// Lock object for the methods below; it has no ProtoMember, so it is not part of the
        /// serialized data.
        /// </summary>
        private readonly object syncObject = new object();

        public int Count => this.Summaries.Count;

        public PlayerTournamentSummary GetSummary(long tournamentId)
        {
            lock (this.syncObject)
                return this.Summaries.GetValue(tournamentId);
        }

        public List<PlayerTournamentSummary> GetAllSummartiesSortedDescending()
        {
            // Both sort methods build a new list under the lock, so callers can enumerate it while
            // other threads keep changing the dictionary; the order comes from
            // PlayerTournamentSummaryComparer.
            lock (this.syncObject)
                return this.Summaries.Values.OrderByDescending(x => x, new PlayerTournamentSummaryComparer()).ToList();
        }

        public List<PlayerTournamentSummary> GetAllSummariesSorted()
        {
            lock (this.syncObject)
                return this.Summaries.Values.OrderBy(x => x, new PlayerTournamentSummaryComparer()).ToList();
        }

        public void IncrementRebuys(long tournamentId, int rebuysCount)
        {
            lock (this.syncObject)
            {
                if (this.Summaries.TryGetValue(tournamentId, out PlayerTournamentSummary summary))
                {
                    // rebuysCount is narrowed to short before it is added, so values outside the
                    // short range wrap.
                    summary.RebuysCount += (short)rebuysCount;
                    return;
                }

                this.Summaries.Add(tournamentId, new PlayerTournamentSummary
                    {
                        TournamentId = tournamentId,
                        RebuysCount = (short)rebuysCount
                    });
            }
        }
        public void UpdateSummary(long tournamentId, double prize, int place, double bounty)
        {
            lock (this.syncObject)
            {
                if (this.Summaries.TryGetValue(tournamentId, out PlayerTournamentSummary summary))
                {
                    // A bounty counts toward Prize and is also tracked in Bounties: Prize 10 plus
                    // a bounty of 2.5 gives Prize 12.5 and Bounties 2.5. This runs even after
                    // summary data has arrived, because OverwriteSummary builds Prize from the
                    // summary prize plus Bounties.
                    if (!bounty.IsAlmostZero(.00001))
                    {
                        summary.Prize += (float)bounty;
                        summary.Bounties += (float)bounty;
                    }

                    // Place and prize from a parsed summary are final, so later values derived
                    // from hands are ignored.
                    if (summary.ReceivedDataFromSummary) 
                        return;

                    // A place of 0 leaves the stored place alone, and a prize within 0.00001 of
                    // zero is skipped.
                    if (place != 0)
                        summary.Place = place;
                    if (!prize.IsAlmostZero(.00001))
                        summary.Prize += (float)prize;

                    return;
                }

                // On first sight, Prize already includes the bounty, which matches what the update
                // branch would add up.
                this.Summaries.Add(tournamentId, new PlayerTournamentSummary
                    {
                        TournamentId = tournamentId,
                        Place = place,
                        Prize = (float)(prize + bounty),
                        Bounties = (float)bounty
                    });
            }
        }

        /// <summary>
        /// oldSummary gets a clone of the entry as it was before the overwrite, or null when the
        /// entry is created here.
        /// </summary>
        public void OverwriteSummary(long tournamentId, PlayerTournamentSummaryParseData summaryData, DateTime? dateStart, out PlayerTournamentSummary oldSummary)
        {
            lock (this.syncObject)
            {
                oldSummary = null;
                if (!this.Summaries.TryGetValue(tournamentId, out PlayerTournamentSummary summary))
                    this.Summaries.Add(tournamentId, summary = new PlayerTournamentSummary { TournamentId = tournamentId });
                else
                    oldSummary = summary.Clone();

                // dateStart only fills a start date that is still unset; a start date already
                // taken from hands is kept.
                if (summary.DateStart == default(DateTime) && dateStart.HasValue)
                    summary.DateStart = dateStart.Value;
                summary.Place = summaryData.Place;
                // Bounties gathered from hand updates stay on top of the summary prize: a summary
                // prize of 50 with Bounties 5 gives Prize 55.
                summary.Prize = (float)summaryData.Prize + summary.Bounties;
                // EntriesCount includes the first buy-in, so 3 entries give 2 rebuys.
                summary.RebuysCount = (short)(summaryData.EntriesCount - 1);
                // After this flag is set, UpdateSummary stops changing place and prize.
                summary.ReceivedDataFromSummary = true;
            }
        }

        public void UpdateHandsCountAndDates(Hand hand)
        {
            lock (this.syncObject)
            {
                if (this.Summaries.TryGetValue(hand.TournamentInfo.TournamentId, out PlayerTournamentSummary summary))
                {
                    summary.HandsCount++;
                    // default(DateTime) marks an unset start; Min would otherwise always keep that
                    // value as the earliest date.
                    summary.DateStart = summary.DateStart != default(DateTime) ? DateTimeHelper.Min(summary.DateStart, hand.DatePlayed) : hand.DatePlayed;
                    summary.DateEnd = DateTimeHelper.Max(summary.DateEnd, hand.DatePlayed);
                    return;
                }

                this.Summaries.Add(hand.TournamentInfo.TournamentId, new PlayerTournamentSummary
                    {
                        TournamentId = hand.TournamentInfo.TournamentId,
                        HandsCount = 1,
                        DateStart = hand.DatePlayed,
                        DateEnd = hand.DatePlayed
                    });
            }
        }

        /// <summary>
        /// Entries that are new to this collection are inserted as the same objects, so later
        /// updates here also change them in the source collection.
        /// </summary>
        public void Add([NotNull] PlayerTournamentSummaries summaries)
        {
            lock (this.syncObject)
            {
                foreach (var summary in summaries.Summaries.Values)
                {
                    // GetSummary takes the same lock again; a C# lock is re-entrant on the same
                    // thread, so this call does not block.
                    var mySummary = this.GetSummary(summary.TournamentId);
                    if (mySummary != null)
                        mySummary.Add(summary);
                    else
                        this.Summaries.Add(summary.TournamentId, summary);
                }
            }
        }
    }
}
