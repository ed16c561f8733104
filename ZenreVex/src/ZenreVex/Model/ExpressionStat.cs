/*
 * Wraps a named statistical expression as a protobuf MultiEntity. The static factories delegate to
 * ExpressionBuilder and finish with BuildStat(null). The dependency checks resolve the
 * expression's filter ids to filters and ask whether any of them depends on the board or on hole
 * cards.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Вычисляемый моделью статистический показатель.
    /// </summary>
    [ProtoContract]
    public partial class ExpressionStat : MultiEntity, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public StatisticalExpression Expression;

        /// <summary>
        /// Returns the builder unbuilt, so callers can add parts before building; a null name is
        /// passed through to Name.
        /// </summary>
        public static ExpressionBuilder Create(string name = null)
        {
            return new ExpressionBuilder().Name(name);
        }

        public static ExpressionStat CreateWonPercent(string filterName)
        {
            return new ExpressionBuilder().WonPercent(filterName).BuildStat(null);
        }

        public static ExpressionStat CreateWonPercent(Filter filter)
        {
            return new ExpressionBuilder().WonPercent(filter).BuildStat(null);
        }

        public static ExpressionStat CreateCasesDividedByOpps(string name, string filterName1, string filterName2)
        {
            // Looks both filters up by name in the Filter repository from Workflow before
            // building, so both names must already exist there.
            return new ExpressionBuilder().CasesDividedByOpps(
                    Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filterName1),
                    Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filterName2))
                .Name(name).BuildStat(null);
        }

        public static ExpressionStat CreateCasesDividedByOpps(string name, Filter filter1, Filter filter2)
        {
            return new ExpressionBuilder().CasesDividedByOpps(filter1, filter2).Name(name).BuildStat(null);
        }

        public static ExpressionBuilder Clone(ExpressionStat stat)
        {
            return ExpressionBuilder.Clone(stat);
        }

        /// <summary>
        /// Ignores the imported-ids set and returns the expression's ids directly; Expression must
        /// be non-null.
        /// </summary>
        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
        {
            return Expression.FiltersIds;
        }

        public bool DependsOnBoard()
        {
            // Only filters that survive NotNull are asked, so ids that GetFilters cannot turn into
            // filters add nothing to the result.
            return Expression.FiltersIds.GetFilters().NotNull().Any(x=>x.DependsOnBoard());
        }

        public bool DependsOnHoleCardsPs()
        {
            return Expression.FiltersIds.GetFilters().NotNull().Any(x => x.DependsOnHoleCardsPs());
        }
    }
}
