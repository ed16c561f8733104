namespace ZenreVex
{
    using Common;
    using global::Common;
    using DataModel;
    using Database;
    using FilterEditor;
    using Model;
    using ParseAndProcess;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Controls;

    public class FilterCheckHelper
    {
        private static FilterCheckProxyProvider filterCheckProxyProvider = Workflow.Get<FilterCheckProxyProvider>();

        /// <summary>
        /// Checks all hands from hands collection by specified filter and notifies about en route status of calculations
        /// in observer.
        /// </summary>
        /// <param name="filter">Filter object.</param>
        /// <param name="hands">Collection of hands.</param>
        /// <param name="observer">Status observer.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <param name="iRegHelper">Regexes helper.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckHands(FilterCheckProxy filter, IEnumerable<Hand> hands, IFilterCheckObserver observer, CancellationToken cancellationToken, IRegHelper iRegHelper, IActionHitsStatRanges iActionHitsStatRanges)
        {
            // Hands are checked in parallel, so observer callbacks can arrive concurrently from
            // several threads and in no fixed order. Cancelling the token makes ForAll throw
            // OperationCanceledException to the caller.
            hands.CatchExceptions(null).AsParallel().WithCancellation(cancellationToken).ForAll(hand =>
            {
                // A hand that throws HandProcessingException or CheckFilterException is skipped
                // without stopping the run. Any other exception ends the parallel loop and reaches
                // the caller.
                try
                {
                    // Runs before the check, so the processed count includes hands that fail or
                    // match nothing.
                    observer.OnHandProcessed(hand);

                    Dictionary<string, HitCaseOpp> actionCheckResults = CheckFilter(filter, hand, iActionHitsStatRanges);

                    if (actionCheckResults != null && actionCheckResults.Count > 0)
                    {
                        foreach (KeyValuePair<string, HitCaseOpp> actionCheckResult in actionCheckResults)
                        {
                            // Case and opportunity are reported independently: an action can
                            // report a case without an opportunity, or the reverse.
                            if (actionCheckResult.Value.Case)
                            {
                                observer.OnCaseFound(hand, actionCheckResult.Key);
                            }

                            if (!actionCheckResult.Value.Opp)
                            {
                                continue;
                            }

                            observer.OnOpportunitiyFound(hand, actionCheckResult.Key);
                        }
                    }
                }
                catch (HandProcessingException)
                {
                }
                catch (CheckFilterException)
                {
                }
            });
        }

        /// <returns>
        /// Dictionary where key is filter action id and value indicates whether action has passed check
        /// and whether there is opportunity for this action.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, HitCaseOpp> CheckFilter(FilterCheckProxy filter, Hand hand, IActionHitsStatRanges iActionHitsStatRanges)
        {
            // Null arguments throw here, before a HandAnalyzer is built.
            if (filter == null) throw new System.ArgumentNullException("filter");
            if (hand == null) throw new System.ArgumentNullException("hand");

            HandAnalyzer handAnalyser = new HandAnalyzer(hand, iActionHitsStatRanges);
            return handAnalyser.CheckFilter(filter, null);
        }
    }
}
