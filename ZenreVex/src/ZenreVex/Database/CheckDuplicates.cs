/*
 * Tracks, per room, which game numbers have already been seen, using an in-memory cache that is
 * filled from the database only when needed. If a number at or above the room's cached minimum is
 * not in the cache, it is treated as new and recorded. A number below that minimum first pulls
 * database rows into the cache, and then it is checked again. Lookups run under one lock, and
 * Reset and ClearCache rebuild the per-room entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Common.Annotations;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    public class CheckDuplicates
    {
        private readonly GamenumbersDatabaseProvider gamenumbersDatabaseService;

        private readonly Dictionary<Rooms, HashNumbers> cash;
        private int cashSize;
        private int maxCashSize;

        private readonly object lockerObject;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddRooms()
        {
            // Covers every integer from the lowest to the highest Rooms value, inclusive, so gaps
            // in the enum still get an entry.
            var maxRoom = EnumHelper.GetValues<Rooms>().Max(x => (int)x);
            var minRoom = EnumHelper.GetValues<Rooms>().Min(x => (int)x);
            for (var i = minRoom; i < maxRoom + 1; i++)
            {
                cash.Add((Rooms)i, new HashNumbers());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            // Clearing must come first because Dictionary.Add in AddRooms throws on keys that are
            // already present.
            cash.Clear();
            AddRooms();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CheckDuplicates()
        {
            gamenumbersDatabaseService = new GamenumbersDatabaseProvider();
            cash = new Dictionary<Rooms, HashNumbers>();

            lockerObject = new object();

            AddRooms();
        }

        public int CashSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return cashSize; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { cashSize = value; }
        }

        public int MaxCashSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return maxCashSize; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set { maxCashSize = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DoesHandsExistsInDb(Rooms room, long gamenumber)
        {
            // lockTaken becomes true only once Monitor.Enter holds the lock, so the finally
            // releases it only in that case.
            var lockTaken = false;
            try
            {
                Monitor.Enter(lockerObject, ref lockTaken);
                bool res;
                try
                {
                    if (!cash[room].Contains(gamenumber))
                    {
                        // Example: the cached minimum is 1000 and the query is 900. The provider
                        // yields the closest stored number below 900 (say 850) and the stored
                        // numbers in [900, 1000). Merging them lowers the minimum to 850, so 900
                        // counts as a duplicate only if the database held it. A later 870 is then
                        // at or above the minimum and is recorded as new without a query.
                        if (gamenumber < cash[room].MinValue)
                        {
                            // The provider returns a lazy iterator, so its queries run inside
                            // AddGamenumbers' try block. A database failure is logged there, and
                            // the recheck below sees only what was merged before the failure.
                            AddGamenumbers(room, gamenumbersDatabaseService.GetGamenmbBetweenAndPrev(room, gamenumber, cash[room].MinValue));
                            if (cash[room].Contains(gamenumber))
                            {
                                res = true;
                            }
                            else
                            {
                                cash[room].Add(gamenumber);
                                res = false;
                            }
                        }
                        else
                        {
                            // At or above the cached minimum the cache is taken as complete, so a
                            // miss means a new number.
                            cash[room].Add(gamenumber);
                            res = false;
                        }
                    }
                    else
                    {
                        res = true;
                    }
                }
                catch (Exception exp)
                {
                    LogSessions.Import.LogExceptionUnique("in CheckDuplicates.DoesHandsExistsInDb", exp);
                    // Any failure, including a room with no cache entry, reports the hand as
                    // already existing.
                    res = true;
                }

                return res;
            }
            finally
            {
                if (lockTaken) Monitor.Exit(lockerObject);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearCache()
        {
            cash.Clear();
            AddRooms();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CancelCommand()
        {
            gamenumbersDatabaseService.CancelCommand();
        }

        /// <summary>
        /// Skips numbers already cached, and a null sequence adds nothing. An error during
        /// enumeration is logged, and numbers added before it stay.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddGamenumbers(Rooms curRoom, [CanBeNull] IEnumerable<long> gms)
        {
            try
            {
                var current = cash[curRoom];
                if (gms != null)
                {
                    foreach (var gm in gms)
                    {
                        if (!current.Contains(gm)) current.Add(gm);
                    }
                }
            }
            catch (Exception exp)
            {
                LogSessions.Import.LogExceptionUnique("in CheckDuplicates.AddGamenumbers", exp);
            }
        }
    }
}
