/*
 * Holds what a filter check matched: the opponent case, the action and the player.
 */
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using NCalc;

namespace ZenreVex
{
    public class CheckFilterResult
    {
        public HitCaseOpp HitCaseOpp;
        public ActionInHand HitedAction;
        public PlayerInHand PlayerInHand;
    }
}
