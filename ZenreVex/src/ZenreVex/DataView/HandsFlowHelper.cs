/*
 * Estimates playing time and the average number of tables in play from timestamped hands. A gap of
 * six minutes or more between consecutive items is treated as a break and is not counted. Items
 * are walked in the given order, and each gap is measured from the previous item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    public class HandsFlowHelper
    {
        #region Fields

        /// <summary>
        /// Gaps at or above this are breaks; MaxHandInterval decides whether a table still counts
        /// as open.
        /// </summary>
        public static TimeSpan MinInactiveInterval = TimeSpan.FromSeconds(360);
        public static TimeSpan MaxHandInterval = TimeSpan.FromSeconds(240);

        #endregion

        #region Methods

        public static double GetAveragePlayedTables(IEnumerable<ReportHandData> handGraphDatas, out TimeSpan timePlayed)
        {
            // Holds the latest hand date for each table key. The current hand is recorded before
            // counting, so its own table is counted.
            var orderedGraphDatas = new Dictionary<int, DateTime>();
            timePlayed = new TimeSpan();
            var activeTablesTicks = new TimeSpan();
            DateTime? lastActiveTableDate = null;
            foreach (var handGraphData in handGraphDatas)
            {
                orderedGraphDatas.AddOrSet(handGraphData.TableNameMask, handGraphData.Date);
                if (!lastActiveTableDate.HasValue)
                {
                    lastActiveTableDate = handGraphData.Date;
                    continue;
                }

                var inactiveTime = handGraphData.Date - lastActiveTableDate.Value;
                if (inactiveTime >= MinInactiveInterval)
                {
                    lastActiveTableDate = handGraphData.Date;
                    continue;
                }

                timePlayed += inactiveTime;

                // Each short gap is weighted by the number of tables with a hand less than 240
                // seconds before the current one. The result is a time-weighted table count: two
                // tables alternating hands every 30 seconds give 2.0.
                activeTablesTicks += inactiveTime.Multiply(Math.Max(1,
                    orderedGraphDatas.Values.Count(x => handGraphData.Date - x < MaxHandInterval)));

                lastActiveTableDate = handGraphData.Date;
            }

            // When no gap is counted, both totals are zero and the division yields NaN.
            return (double) activeTablesTicks.Ticks / timePlayed.Ticks;
        }

        public static TimeSpan GetTimePlayed(IEnumerable<DateTime> dates)
        {
            var timeSpan = new TimeSpan();
            DateTime? lastActiveTableDate = null;
            foreach (var dateTime in dates)
            {
                if (!lastActiveTableDate.HasValue)
                {
                    lastActiveTableDate = dateTime;
                    continue;
                }

                var inactiveTime = dateTime - lastActiveTableDate;
                if (inactiveTime >= MinInactiveInterval)
                {
                    lastActiveTableDate = dateTime;
                    continue;
                }

                // Example: dates at 0, 60, 500 and 560 seconds add 60 and 60 and skip the 440
                // second break, giving 120 seconds.
                timeSpan += inactiveTime.Value;

                lastActiveTableDate = dateTime;
            }

            return timeSpan;
        }

        #endregion
    }
}
