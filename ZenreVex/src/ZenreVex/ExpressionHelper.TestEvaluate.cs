namespace ZenreVex
{
    using Common;
    using global::Common;
    using Model;
    using System;
    using NCalc;

    public static partial class ExpressionHelper
    {
        /// <summary>Evaluates the expression as the editor checks it, before any statistics: each function of a filter
        /// (value, cases, opps, ...) gives 1, a filter that does not exist is an error, as is a syntax error or an
        /// unknown function.</summary>
        public static object TestEvaluate(StatisticalExpression statExpression)
        {
            var expression = new Expression(statExpression.Value, EvaluateOptions.IgnoreCase | EvaluateOptions.NoCache);

            expression.EvaluateFunction += (name, args) =>
            {
                // The if function is left to NCalc itself, and a call with no arguments has no
                // filter id to check, so both pass through unset.
                if (name.ToLower() == "if" || args.Parameters.Length == 0)
                    return;

                // The first argument is taken as a literal filter id: its parsed text is
                // converted, not evaluated.
                var filterId = args.Parameters[0].ParsedExpression.ToString().ToInt();
                if (!filterId.IsValidEntityId<Filter>())
                    throw new InvalidOperationException(string.Format("Filter with id = {0} doesn't exists", filterId));

                switch (name.ToLower())
                {
                    case "value":
                    case "cases":
                    case "opps":
                    case "vsherocases":
                    case "vsheroopps":
                    case "wonhandcases":
                    case "wenttosdcases":
                    case "wonhandatsdcases":
                    case "amountwon":
                    case "actionprofit":
                        // Each listed function gives 1.0 so arithmetic around it still evaluates;
                        // an unlisted name leaves Result unset and NCalc reports an unknown
                        // function.
                        args.Result = 1.0;
                        break;
                }
            };

            return expression.Evaluate();
        }
    }
}
