/*
 * Holds process-wide static data for content packs: the distinct pack ids used by the user's
 * filters, plus four sixteen-byte arrays. CheckUserPacksIds fills UsedPacksIds from the filter
 * repository; until it runs, the list is null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using JetBrains.Annotations;

namespace ZenreVex
{
    public class PacksProvider
    {
        /// <summary>
        /// Null until CheckUserPacksIds runs; each call replaces the whole list.
        /// </summary>
        [CanBeNull] public static List<string> UsedPacksIds;

        /// <summary>
        /// Sixteen-byte array; readonly fixes only the reference, so any caller can still change
        /// its elements.
        /// </summary>
        public static readonly byte[] Key = new byte[]
        {
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00
        };

        public static readonly byte[] IV = new byte[]
        {
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00
        };

        public static readonly byte[] KeyObsolete = new byte[]
        {
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00
        };

        public static readonly byte[] IVObsolete = new byte[]
        {
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckUserPacksIds()
        {
            var filters = Workflow.Get<Repository<Filter>>().ListObjects;
            // Filters with a null or empty PackId are skipped and duplicates collapse, so three
            // filters from pack "A" give one entry.
            UsedPacksIds = filters.Where(x => !string.IsNullOrEmpty(x.PackId)).Select(x => x.PackId).Distinct().ToList();
        }
    }
}
