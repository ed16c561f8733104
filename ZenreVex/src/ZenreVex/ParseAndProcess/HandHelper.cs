/*
 * Rebuilds a hand from its raw history text, trims the copy back to an earlier point and processes
 * it, so the passed Hand is only read for its HH. The three methods differ in where they cut: at a
 * given action, at the start of a street with that street's actions cleared, or before any street
 * data. Each uses the shared registry helper unless one is passed.
 */
using System.Linq;
using ZenreVex.Database;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public class HandHelper
    {
        private static readonly IRegHelper DefaultRegHelper = global::Common.Workflow.Get<IRegHelper>();

        public static Hand GetPartialHandProcessed(Hand hand, int lastActionIndex, Streets lastStreet, IRegHelper iRegHelper = null)
        {
            Hand result = Hand.FromHandHistoryUnprocessed(hand.HH);
            // -1 drops all street data; any other negative value leaves the whole history in
            // place.
            if (lastActionIndex != -1)
            {
                if (lastActionIndex >= 0)
                {
                    // Streets are trimmed first, so lastActionIndex counts within the actions that
                    // remain. ElementAt throws if the index is past their end.
                    result.RemoveAllStreetDatasUntil(lastStreet);
                    result.RemoveActionUntil(result.GetAllActions().ElementAt(lastActionIndex));
                }
            }
            else
            {
                result.RemoveAllStreetDatas();
            }

            result.Process(iRegHelper ?? DefaultRegHelper);
            return result;
        }

        public static Hand GetPartialHandAfterDeal(Hand hand, Streets lastStreet, IRegHelper iRegHelper = null)
        {
            Hand result = Hand.FromHandHistoryUnprocessed(hand.HH);
            result.RemoveAllStreetDatasUntil(lastStreet);
            result.GetStreetData(lastStreet).Actions.Clear();

            result.Process(iRegHelper ?? DefaultRegHelper);
            return result;
        }

        public static Hand GetHandInInitialStateProcessed(Hand hand, IRegHelper iRegHelper = null)
        {
            Hand result = Hand.FromHandHistoryUnprocessed(hand.HH);
            result.RemoveAllStreetDatas();
            result.IsPartial = true;
            result.IsInInitialState = true;

            result.Process(iRegHelper ?? DefaultRegHelper);
            return result;
        }
    }
}
