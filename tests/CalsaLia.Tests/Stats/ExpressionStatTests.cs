using System;
using Xunit;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace CalsaLia.Tests.Stats
{
    public class ExpressionStatTests
    {
        // A new expression stat (as the stats' tree makes one) opens in its editor with an empty expression; what is
        // typed there is read back over no filter and evaluated.
        [Fact]
        public void NewExpressionStatIsEditedAndEvaluated()
        {
            var stat = new ExpressionStat();
            var editor = new StatisticalExpressionViewModel(stat.Expression) { ShouldBeDouble = true };
            Assert.True(string.IsNullOrEmpty(editor.Value));

            editor.Value = "(1 + 2) * 10";
            stat.Expression = editor.GetModel(stat.Expression);

            // The text has no value(...), so the expression reads no filter.
            Assert.Empty(stat.Expression.FiltersIds);
            // (1 + 2) * 10 = 30. An empty GameTypeStatData is enough because no filter's stats are
            // read.
            Assert.Equal(30, System.Convert.ToDouble(ExpressionHelper.TryEvaluate(stat.Expression, new GameTypeStatData())));
        }

        // An expression over two filters, one id's digits inside the other's, opens in its editor with each filter's name
        // in its place.
        [Fact]
        public void EachFilterOfAnExpressionIsNamedInItsPlace()
        {
            var filters = new Repository<Filter>();
            var earlierFilters = MultyEntityExtensions.FiltersRep;
            // FiltersRep is static, so it is swapped for a repository this test fills and put back
            // in finally.
            MultyEntityExtensions.FiltersRep = new Lazy<Repository<Filter>>(() => filters);
            try
            {
                var vpip = Filter.Create("VPIP").PlayerRaises.Compile();
                var pfr = Filter.Create("PFR").PlayerRaises.Compile();
                vpip.Id = 1001;
                // "1001" is the start of "10012". Replacing the text "1001" everywhere would also
                // spoil value(10012); the expected string shows each id replaced whole.
                pfr.Id = 10012;
                filters.AddObject(vpip);
                filters.AddObject(pfr);
                var expression = new StatisticalExpression("value(10012) - value(1001)", 1001, 10012);

                Assert.Equal("value(PFR) - value(VPIP)", new StatisticalExpressionViewModel(expression).Value);
            }
            finally
            {
                MultyEntityExtensions.FiltersRep = earlierFilters;
            }
        }
    }
}
