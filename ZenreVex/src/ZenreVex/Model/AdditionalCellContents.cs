/*
 * Stack-size cell types that extend the system stat cell and are registered with protobuf-net as
 * subtypes, so stored cells come back as the right class. Each variant overrides one property that
 * decides whether the cell is shown on the hero in the replayer.
 */
using Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

// ReSharper disable ArrangeThisQualifier
// ReSharper disable SuggestBaseTypeForParameter
// ReSharper disable once CheckNamespace

namespace ZenreVex.Model
{
    /// <summary>
    /// Tags 300 and 301 identify these subtypes in serialized data, so they must stay unchanged.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(300, typeof(EffStacksizeCellContent))]
    [ProtoInclude(301, typeof(EffStacksizeVsHeroCellContent))]
    public class StacksizeCellContent : SystemStatCellContent, IShouldBeShownOnHeroInReplayer
        , IShoudBeShownIfStatisticsProhibited
    {
        #region Properties

        public virtual bool ShouldBeShownOnHeroInReplayer => true;

        #endregion
    }

    [ProtoContract]
    public class EffStacksizeCellContent : StacksizeCellContent
    {
        #region Properties

        public override bool ShouldBeShownOnHeroInReplayer => true;

        #endregion
    }

    [ProtoContract]
    public class EffStacksizeVsHeroCellContent : StacksizeCellContent
    {
        #region Properties

        /// <summary>
        /// Returns false, unlike the base and effective variants, so this cell is hidden on the
        /// hero.
        /// </summary>
        public override bool ShouldBeShownOnHeroInReplayer => false;

        #endregion
    }
}
