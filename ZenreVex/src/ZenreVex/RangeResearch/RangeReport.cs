/*
 * Holds one range research report, serialized with protobuf, which picks players by marker, fish
 * or reg flags, stat ranges, an expression and an alias. A report may carry its own custom filter
 * or popup. In that case StatsToCalculate supplies the filters to compute, and
 * RequiresBuiltStatsInDb turns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.RangeResearch;

[ProtoContract]
public partial class RangeReport : MultiEntity
{
    [ProtoMember(1)]
    public int GameTypeOptionId;

    [ProtoMember(2)]
    public Guid ColorMarkerId;

    [ProtoMember(3)]
    public bool IsFish;

    [ProtoMember(4)]
    public bool IsReg;

    [ProtoMember(5)]
    public BaseStatsRange BaseStatsRange;

    [ProtoMember(6)]
    public StatisticalExpression Expression;

    [ProtoMember(7)]
    public Rooms? Room;

    [ProtoMember(8)]
    public int PopupProfileId;

    [ProtoMember(9)]
    public int AliasId;

    [ProtoMember(10)]
    public Filter CustomFilter;

    [ProtoMember(11)]
    public Popup CustomPopup;

    public bool IsCustomFilterReport => CustomFilter != null;

    public bool IsCustomPopupReport => CustomPopup != null;

    public bool RequiresBuiltStatsInDb => !IsCustomFilterReport && !IsCustomPopupReport;

    public bool HasStatsToCalculate => StatsToCalculate.Any();

    /// <summary>
    /// CustomFilter wins over CustomPopup. The popup's distinct import filters are resolved to
    /// Filter entities. With neither set, nothing is yielded.
    /// </summary>
    public IEnumerable<Filter> StatsToCalculate
    {
        get
        {
            if (CustomFilter != null)
                yield return CustomFilter;
            else if (CustomPopup != null)
                foreach (var filter in CustomPopup.GetFiltersToImportDistinct(new HashSet<int>()).Select(x
                             => x.GetEntity<Filter>()).NotNull())
                    yield return filter;
        }
    }

    /// <summary>
    /// Room, PopupProfileId and any custom filter or popup don't enter this check.
    /// </summary>
    public bool HitsAllPlayers()
        => ColorMarkerId == Guid.Empty && !IsFish
           && !IsReg && BaseStatsRange.IsDefault() && Expression.FiltersIds.Count == 0 && AliasId == 0;
}
