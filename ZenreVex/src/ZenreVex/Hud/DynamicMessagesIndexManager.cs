/*
 * Counts, per table handle, how often an index was requested: the first call for a handle returns
 * 1 and each later call returns one more, so a third call returns 3. The counts are static and are
 * never reset.
 */
using System;
using System.Collections.Generic;

namespace ZenreVex.Hud
{
    public class DynamicMessagesIndexManager
    {
        private static readonly Dictionary<IntPtr, int> map;

        public static int GetIndexOnTable(IntPtr tableHwnd)
        {
            if (!map.ContainsKey(tableHwnd))
            {
                map.Add(tableHwnd, 1);
                return 1;
            }

            map[tableHwnd]++;
            return map[tableHwnd];
        }

        static DynamicMessagesIndexManager()
        {
            map = new Dictionary<IntPtr, int>();
        }
    }
}
