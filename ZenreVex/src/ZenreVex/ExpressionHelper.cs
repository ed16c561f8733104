/*
 * Evaluates an NCalc expression whose custom functions read statistics for a filter id. Evaluate
 * builds the expression case-insensitively without caching and sends each function call to
 * FunctionHandler. FunctionHandler looks up the StatData for the first argument and sets the
 * result from the field named by the function. Both TryEvaluate overloads wrap this and return
 * null instead of propagating any exception; one of them adapts a PsdStatMap by placing its Data
 * into FiltersData.
 */
namespace ZenreVex
{
    using Common;
    using global::Common;
    using DataModel;
    using Database;
    using Model;
    using System;
    using System.Runtime.CompilerServices;
    using NCalc;

    public static partial class ExpressionHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object TryEvaluate(StatisticalExpression statisticalExpression, PsdStatMap psdStatMap)
        {
            return ExpressionHelper.TryEvaluate(statisticalExpression, new GameTypeStatData() { FiltersData = psdStatMap.Data });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object TryEvaluate(StatisticalExpression statExpression, GameTypeStatData gameTypeStatData)
        {
            try
            {
                // Any failure, including a parse error or the unknown-filter exception thrown by
                // FunctionHandler, ends as a null result.
                return ExpressionHelper.Evaluate(statExpression, gameTypeStatData);
            }
            catch (Exception)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object Evaluate(StatisticalExpression statExpression, GameTypeStatData gameTypeStatData)
        {
            var expression = new Expression(statExpression.Value, EvaluateOptions.IgnoreCase | EvaluateOptions.NoCache);

            // The handler captures gameTypeStatData, so every function call reads from the data
            // passed to this evaluation.
            expression.EvaluateFunction += (name, args) => ExpressionHelper.FunctionHandler(name, args, gameTypeStatData);

            return expression.Evaluate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FunctionHandler(string nameLower, FunctionArgs args, GameTypeStatData gameTypeStatData)
        {
            // Returning without setting Result leaves the call to NCalc itself, so the built-in if
            // and calls with no arguments are not handled here.
            if ((nameLower.ToLower() == "if") || (args.Parameters.Length == 0))
            {
                return;
            }

            nameLower = nameLower.ToLower();

            // The first argument's text is taken as the filter id, so value(42) reads filter 42.
            var filterId = (((args.Parameters[0].ParsedExpression).ToString())).ToInt();

            StatData statData = gameTypeStatData.GetStatData(filterId);

            if (statData == null)
            {
                // A valid filter id with no data evaluates as 0. Any other id throws, which
                // TryEvaluate turns into null.
                if (filterId.IsValidEntityId<Filter>())
                {
                    args.Result = 0;
                    return;
                }

                throw new InvalidOperationException(string.Format("Filter with id = {0} doesn't exists", filterId));
            }

            switch (nameLower)
            {
                case "value":
                    args.Result = statData.StatValue.Value;
                    break;
                case "cases":
                    args.Result = statData.StatValue.Cases;
                    break;
                case "opps":
                    args.Result = statData.StatValue.Opps;
                    break;
                case "vsherocases":
                    args.Result = statData.VsHeroCases;
                    break;
                case "vsheroopps":
                    args.Result = statData.VsHeroOpps;
                    break;
                case "wonhandcases":
                    args.Result = statData.WonHandCases;
                    break;
                case "wenttosdcases":
                    args.Result = statData.WentToSdCases;
                    break;
                case "wonhandatsdcases":
                    args.Result = statData.WonHandAtSdCases;
                    break;
                case "amountwon":
                    args.Result = statData.AmountWon;
                    break;
                case "actionprofit":
                    args.Result = statData.ActionProfit;
                    break;
                // An unrecognised function name leaves Result unset.
                default:
                    return;
            }
        }
    }
}
