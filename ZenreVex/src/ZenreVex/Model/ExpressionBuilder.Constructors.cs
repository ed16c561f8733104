using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Model
{
    public partial class ExpressionBuilder
    {
        /// <summary>An empty expression, which the builder's calls fill.</summary>
        public ExpressionBuilder()
        {
            // Starts empty, not null; the stat constructor replaces it only when the stat has
            // filter ids.
            _filterIds = new List<int>();
        }

        /// <summary>A builder that goes on from the stat's expression, its filters and its name.</summary>
        public ExpressionBuilder(ExpressionStat stat) : this()
        {
            _expression = stat.Expression?.Value;
            // A stat with no expression, or with null ids, keeps the empty list from this().
            // ToList copies the ids, so the builder's edits do not reach the stat's list.
            if (stat.Expression?.FiltersIds != null)
                _filterIds = stat.Expression.FiltersIds.ToList();
            _name = stat.Name;
        }
    }

    public partial class StatisticalExpression
    {
        /// <summary>An empty expression over no filter (a new stat's or report's, or as protobuf-net reads one).</summary>
        public StatisticalExpression()
        {
            FiltersIds = new List<int>();
        }

        /// <summary>The expression's text over the ids of the filters it reads.</summary>
        public StatisticalExpression(string value, params int[] filtersIds)
        {
            Value = value;
            // Calling with no ids gives an empty list; passing a null array throws in ToList.
            FiltersIds = filtersIds.ToList();
        }
    }

    public partial class ExpressionStat
    {
        /// <summary>A stat of an empty expression (as the stats' tree makes a new one).</summary>
        public ExpressionStat()
        {
            Expression = new StatisticalExpression();
        }

        /// <summary>
        /// The expression is kept as given; the filter methods below read its FiltersIds and need
        /// it non-null.
        /// </summary>
        public ExpressionStat(StatisticalExpression expression)
        {
            Expression = expression;
        }
    }
}
