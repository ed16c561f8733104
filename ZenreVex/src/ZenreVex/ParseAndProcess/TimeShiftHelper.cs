/*
 * Converts a hand's played time by a whole number of hours per room. The configured custom shift
 * wins; otherwise a default is used. The result is cached per room until the room configuration
 * changes.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.CompositeEvents;
using System.Runtime.CompilerServices;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class TimeShiftHelper
    {
        /// <summary>
        /// Maps each room to its hour shift. All reads, writes and clears lock on this dictionary
        /// itself.
        /// </summary>
        public static Dictionary<Rooms, int> _shiftsCache;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TimeShiftHelper()
        {
            _shiftsCache = new Dictionary<Rooms, int>();
            // Any replacement of the ConfigRooms singleton empties the cache, so new custom shifts
            // take effect on the next call.
            global::Common.Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigRooms>>().Subscribe(x => ClearCache());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ClearCache()
        {
            lock (_shiftsCache)
                _shiftsCache.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime GetShifted(DateTime datePlayed, Rooms room)
        {
            int timeShift;
            // The lookup and the insert happen under one lock, so Add never meets a duplicate key
            // from another thread.
            lock (_shiftsCache)
            {
                if (_shiftsCache.TryGetValue(room, out timeShift)) 
                    return datePlayed.AddHours(timeShift);

                // A null custom shift means none is configured. The value is then frozen in the
                // cache, so a later change of local offset, such as daylight saving, is not seen
                // until the cache is cleared.
                timeShift = ConfigRooms.I.GetCustomTimeShiftHours(room) ?? GetDefaultTimeShift(room);
                _shiftsCache.Add(room, timeShift);
            }

            return datePlayed.AddHours(timeShift);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetDefaultTimeShift(Rooms room)
        {
            switch (room)
            {
                case Rooms.PokerStars:
                case Rooms.IPoker:
                {
                    var timeSpan = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
                    // For example, a local offset of +03:00 gives a shift of 3 hours.
                    return (int)timeSpan.TotalHours.Rounded(0);
                }
                default:
                    return 0;
            }
        }
    }
}
