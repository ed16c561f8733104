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

            Assert.Empty(stat.Expression.FiltersIds);
            Assert.Equal(30, System.Convert.ToDouble(ExpressionHelper.TryEvaluate(stat.Expression, new GameTypeStatData())));
        }
    }
}
