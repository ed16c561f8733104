/*
 * Serializable result payload holding the found players, the processed count and the statistics.
 * It can be cut into chunks and put back together.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using JetBrains.Annotations;
using ProtoBuf;

namespace ZenreVex.RangeResearch
{
    [ProtoContract]
    public class RangeReportResultData
    {
        [ProtoMember(1)] [CanBeNull] public List<NicknameRoom> FoundPlayers;

        [ProtoMember(2)] public int PlayersProcessed;

        [ProtoMember(3)] [CanBeNull] public GameTypeStatData Data;

        public int PlayersFound
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return FoundPlayers.Count; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<RangeReportResultData> SplitOn(int chunksCount)
        {
            // Only the first chunk carries FoundPlayers and PlayersProcessed, while later chunks
            // hold just their slice of Data.
            bool headerFilled = false;
            foreach (GameTypeStatData d in Data.SplitOn(chunksCount))
            {
                var chunk = new RangeReportResultData {Data = d};
                if (!headerFilled)
                {
                    headerFilled = true;
                    chunk.FoundPlayers = FoundPlayers;
                    chunk.PlayersProcessed = PlayersProcessed;
                }

                yield return chunk;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RangeReportResultData FromSplittedData(List<RangeReportResultData> datas)
        {
            // The player fields are read from datas[0] alone, so the list must start with the
            // first chunk SplitOn produced. An empty list throws here.
            return new RangeReportResultData
                {
                    PlayersProcessed = datas[0].PlayersProcessed, FoundPlayers = datas[0].FoundPlayers,
                    Data = GameTypeStatData.FromSplitedData(datas.Select(x => x.Data))
                };
        }
    }
}
