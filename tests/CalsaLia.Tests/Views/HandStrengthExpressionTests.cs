using ZenreVex;
using Xunit;

namespace CalsaLia.Tests.Views
{
    /// <summary>The hand strength conditions of a filter, combined into one expression of their results.</summary>
    public class HandStrengthExpressionTests
    {
        [Fact]
        public void ConditionsCombineWithAndOrAndNot()
        {
            Assert.False(HandStrengthExpressionHelper.Evaluate("True and False"));
            // The parenthesised group is evaluated first, then "or True" makes the whole true.
            Assert.True(HandStrengthExpressionHelper.Evaluate("(True and False) or True"));
            // "not" applies only to the operand after it: "True and not True" is false.
            Assert.False(HandStrengthExpressionHelper.Evaluate("(True and not True) or (False and True) or False"));
            Assert.True(HandStrengthExpressionHelper.Evaluate("(True and not False) or (False and True) or False"));
        }
    }
}
