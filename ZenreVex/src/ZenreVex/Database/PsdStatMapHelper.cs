/*
 * Serializes a player's per-game-type filter statistics into a binary map and reads single filters
 * back without loading the whole map. WriteMap reserves a header, writes one section per game type
 * with fixed-size records sorted by filter short id, then seeks back to fill the header with each
 * section's id, offset and byte size. ReadMap finds one game type in that header, and ReadFilter
 * binary-searches its section for each requested id.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Npgsql;
using System.Linq;
using ZenreVex.DataModel;
using Gurock.SmartInspect;
using ZenreVex.Common;
using Common;
using Level = Gurock.SmartInspect.Level;

namespace ZenreVex.Database
{
    public class PsdStatMapHelper
    {
        /// <summary>
        /// Each record is a 2-byte short id followed by 26 bytes of data (two 4-byte ints, five
        /// 2-byte counters, two 4-byte floats), matching the writes in WriteMap and the offsets in
        /// ReadBotFiltersDataByIndex.
        /// </summary>
        private const int RecordSize = 2 + 26; // sizeof(STAT_DATA.SHORT_ID) + sizeof(STAT_DATA)
        
        public static byte[] GetMapBytes (PlayerStatisticsData psd)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                WriteMap(psd, ms);
                return ms.ToArray();
            }
        }

        public static void WriteMap (PlayerStatisticsData psd, Stream stream)
        {
            /* Структура файла
             * [INT:Size(bytes)] 
             * {
                    [INT:GameTypeId][INT:Section Offset][INT:Section Size(bytes)]
                    ...
                    ...
                    ...
                    ...
             * }
             * ------------------------------------- Sort by GameTypeId
             * [INT:Section size(Total bytes)][INT:Section size(Record count)]
             * {
                    [STAT_DATA:SHORT_ID][STAT_DATA:Record]
                    ...
                    ...
             * } ------------------------------------- Sort by STAT_DATA:SHORT_ID
             */

            int beginPos = (int)stream.Position;
            // The header is two ints plus three ints per game type; for two game types it is 8 +
            // 24 = 32 bytes, so the first section starts 32 bytes after beginPos.
            int statSectionSize = 8 + 12 * psd.GameTypeDatas.Count;
            // Level 1
            int[] statHeader = new int[statSectionSize / 4];

            statHeader[0] = statSectionSize;
            // Header values are known only after the sections are written, so the space is skipped
            // now and filled at the end.
            stream.Seek(statSectionSize, SeekOrigin.Current); // Пропускаем пока секцию с игровыми типами

            // Level 2
            int index = 0;
            int totalSize = 0;
            foreach (KeyValuePair<int, GameTypeStatData> gameTypeDatas in psd.GameTypeDatas)
            {
                int gameTypeId = gameTypeDatas.Key;
                GameTypeStatData gameTypeData = gameTypeDatas.Value;
                statHeader[2 + index*3] = gameTypeId;
                // Offsets are absolute stream positions, so ReadMap must read a stream whose
                // origin matches the one written here.
                statHeader[2 + index*3 + 1] = (int)stream.Position;

                int count = 0;

                // Level 3
                var sortedFilters = gameTypeData.FiltersData.Select(x => new Tuple<ushort, StatData>(x.Key, x.Value)).ToList();
                // Ascending short id order is what lets ReadFilter binary-search the section.
                sortedFilters.SortBy(x => x.Item1);
                foreach (var filters in sortedFilters)
                {
                    stream.Write(BitConverter.GetBytes(filters.Item1), 0, 2);
                    stream.Write(BitConverter.GetBytes(filters.Item2.Cases), 0, 4);
                    stream.Write(BitConverter.GetBytes(filters.Item2.Opportunities), 0, 4);
                    stream.Write(BitConverter.GetBytes(filters.Item2.VsHeroCases), 0, 2);
                    stream.Write(BitConverter.GetBytes(filters.Item2.VsHeroOpps), 0, 2);
                    stream.Write(BitConverter.GetBytes(filters.Item2.WonHandCases), 0, 2);
                    stream.Write(BitConverter.GetBytes(filters.Item2.WentToSdCases), 0, 2);
                    stream.Write(BitConverter.GetBytes(filters.Item2.WonHandAtSdCases), 0, 2);
                    stream.Write(BitConverter.GetBytes(filters.Item2.ActionProfit), 0, 4);
                    stream.Write(BitConverter.GetBytes(filters.Item2.AmountWon), 0, 4);
                    totalSize += RecordSize;
                    // count is this section's size in bytes, not records: three filters give 3 *
                    // 28 = 84.
                    count += RecordSize;
                }

                statHeader[2 + index*3 + 2] = count;
                index++;
            }

            statHeader[1] = totalSize;

            // Afterwards the stream is left just past the header, not at the end of the data;
            // GetMapBytes copies the whole buffer, so it is unaffected.
            stream.Seek(beginPos, SeekOrigin.Begin);
            byte[] rawStatHeader = statHeader.SelectMany(BitConverter.GetBytes).ToArray();
            stream.Write(rawStatHeader, 0, rawStatHeader.Length);
        }

        public static Dictionary<ushort, StatData> ReadMap (Stream stream, int gameTypeId, List<ushort> filtersShortIds)
        {
            // The first int is the header size in bytes; 8 or less means there are no game type
            // entries.
            int totalSize = stream.ReadInt();

            if(totalSize <= 8)
				return null;
			int sectionBeginPos = -1;
            int recordCount = 0;
            // Skips the total records size, which reading does not need.
            stream.Seek(4, SeekOrigin.Current);
            for (var i = 0; i < totalSize - 8; i += 12)
            {
                // переводим байты в инт
                int tempGameTypeId = stream.ReadInt();
                if (gameTypeId == tempGameTypeId)
                {
                    sectionBeginPos = stream.ReadInt();
                    // This holds the section's byte size from WriteMap; ReadFilter divides it by
                    // RecordSize to get the record count.
                    recordCount = stream.ReadInt();
                    break;
                }
                // Skips the offset and size of a non-matching entry to reach the next game type
                // id.
                stream.Seek(8, SeekOrigin.Current);
            }
			
			if (sectionBeginPos == -1)
				return null;

			Dictionary<ushort, StatData> filters = new Dictionary<ushort, StatData>();
			// Duplicate requested ids are read once; ids missing from the section are left out of
			// the result.
			foreach (ushort filterShortId in filtersShortIds.Distinct())
            {
				StatData filter = ReadFilter(filterShortId, stream, sectionBeginPos, recordCount);
                if (filter != null)
					filters.Add(filterShortId, filter);
            }
			return filters;
        }

        private static StatData ReadFilter (UInt16 filterShortId, Stream stream, int sectionPos, int recordCount)
        {
            stream.Seek(sectionPos, SeekOrigin.Begin);
            int left = 0;
			// Example: an 84-byte section gives right = 84 / 28 - 1 = 2, so records 0 to 2 are
			// searched.
			int right = recordCount / RecordSize - 1;

            while (left <= right)
            {
                int middle = (left + right) / 2;
                UInt16 ushrt = ReadFilterByIndex(middle, sectionPos, stream);
                if (ushrt == filterShortId)
                {
                    return ReadBotFiltersDataByIndex(middle, sectionPos, stream);
                }
                if (filterShortId < ushrt)
                    right = middle - 1;
                else
                    left = middle + 1;
            }
            return null;
        }

        private static UInt16 ReadFilterByIndex (int index, int statSectionPos, Stream s)
        {
            // Set file pointer to next filter
            s.Seek((statSectionPos + index * RecordSize), SeekOrigin.Begin);
            return s.ReadUshort();
        }

        private static StatData ReadBotFiltersDataByIndex (int index, int statSectionPos, Stream s)
        {
            // Set file pointer to next filter
            s.Seek((statSectionPos + index * RecordSize + 2), SeekOrigin.Begin);
            // Offsets follow the write order in WriteMap: Cases at 0, Opportunities at 4, the five
            // ushort counters at 8 to 16, then the floats at 18 and 22.
            const int size = 26;// sizeof(StatData);
            byte[] ba = new byte[size];
            s.Read(ba, 0, size);

            StatData statData = new StatData();
            statData.Cases = BitConverter.ToInt32(ba, 0);
            statData.Opportunities = BitConverter.ToInt32(ba, 4);
            statData.VsHeroCases = BitConverter.ToUInt16(ba, 8);
            statData.VsHeroOpps = BitConverter.ToUInt16(ba, 10);
            statData.WonHandCases = BitConverter.ToUInt16(ba, 12);
            statData.WentToSdCases = BitConverter.ToUInt16(ba, 14);
            statData.WonHandAtSdCases = BitConverter.ToUInt16(ba, 16);
            statData.ActionProfit = BitConverter.ToSingle(ba, 18);
            statData.AmountWon = BitConverter.ToSingle(ba, 22);
            return statData;
        }
    }
}
