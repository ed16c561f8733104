/*
 * Reads a room's stored game numbers from the handhistory table and returns them as lazy
 * iterators, whose queries run only when enumeration starts. The multi-row queries pass the shared
 * cmd reference, and CancelCommand cancels whatever command that reference holds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using Common.Annotations;
using ZenreVex.Common;
using ZenreVex.Poker;
using Npgsql;

namespace ZenreVex.Database
{
    public partial class GamenumbersDatabaseProvider
    {
        private readonly ObjectReference<NpgsqlCommand> cmd;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public IEnumerable<long> GetGamenumbersGreaterAndPrev(short roomId, long gamenumber)
        {
            // Both queries run at the first MoveNext, before anything is yielded. The sequence is
            // every stored number above gamenumber, followed by the closest one below it.
            var gamenumbers = QueryExtensions.ExecuteQuery<long>($"SELECT gamenumber FROM handhistory WHERE room_id = {roomId} AND gamenumber > {gamenumber};", dr => Convert.ToInt64(dr[0]), cmd);
            var prevGamenumber = QueryExtensions.ExecuteSingleValue<long>($"SELECT gamenumber FROM handhistory WHERE room_id = {roomId} AND gamenumber < {gamenumber} ORDER BY gamenumber DESC LIMIT 1", Convert.ToInt64);
            foreach (var res in gamenumbers)
            {
                yield return res;
            }

            yield return prevGamenumber;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<long> GetGamenmbBetweenAndPrev(Rooms roomId, long minGamenumber, long maxGamenumber)
        {
            // Because this check is inside an iterator, it throws on first enumeration rather than
            // when the method is called.
            if (minGamenumber >= maxGamenumber) throw new InvalidOperationException($"minGamenumber({minGamenumber}) should be less than maxGamenumber({maxGamenumber})");
            // The closest stored number below the range is yielded first, so a caller that merges
            // these lowers its minimum below minGamenumber.
            var prevGamenumber = QueryExtensions.ExecuteSingleValue<long>($"SELECT gamenumber FROM handhistory WHERE room_id = {(int) roomId} AND gamenumber < {minGamenumber} ORDER BY gamenumber DESC LIMIT 1", Convert.ToInt64);
            yield return prevGamenumber;

            // The range is half-open: minGamenumber is included and maxGamenumber is not.
            foreach (var res in QueryExtensions.ExecuteQuery<long>($"select gamenumber from handhistory where room_id = {(int) roomId} and gamenumber >= {minGamenumber} and gamenumber < {maxGamenumber}", dr => Convert.ToInt64(dr[0]), cmd))
            {
                yield return res;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CancelCommand()
        {
            try
            {
                if (cmd.Value != null) cmd.Value.Cancel();
            }
            catch (Exception exp)
            {
                LogSessions.Import.LogException("in GamenumbersDbService.CancelCommand", exp);
            }
        }
    }
}
