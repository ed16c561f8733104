using Common;
using System.Runtime.CompilerServices;

namespace ZenreVex.RangeResearch
{
    [ProtoBuf.ProtoContract]
    public class ConfigRangeResearch : SingleFileObject<ConfigRangeResearch>
    {
        [ProtoBuf.ProtoMember(1)]
        public int ReportPopupProfileId = 0;

        private static ConfigRangeResearch instance;
        /// <summary>
        /// Built and loaded on the first read of I, then cached so that later reads share one
        /// instance.
        /// </summary>
        public static ConfigRangeResearch I
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return instance ?? (instance = new ConfigRangeResearch().Load()); }
        }
    }
}
