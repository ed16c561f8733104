/*
 * A stat cell whose one serialized setting, ActionType, is handed to RequiredStatsHelper to choose
 * the stats an import of this cell needs; IsDefault reports false for every instance.
 */
using ProtoBuf;

using Common;

using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ZenreVex.Poker;

using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class BlindsVsStealCellContent : StatCellContent, IHasRequiredStatsToImport
    {
        /// <summary>
        /// Stored as protobuf field 1, so the number must stay fixed for cells that are already
        /// saved to keep loading.
        /// </summary>
        [ProtoMember(1)]
        public ActionTypes ActionType { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsDefault()
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<RequiredStats> GetRequiredStatsToImport()
        {
            return RequiredStatsHelper.GetBlindsVsStealStats(this.ActionType);
        }
    }
}
