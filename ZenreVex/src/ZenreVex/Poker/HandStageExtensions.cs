/*
 * Reduces a HandStage to one of two labels: "Preflop" for Preflop, "Postflop" for every other
 * stage.
 */
using JalriVo;

namespace ZenreVex.Poker
{
    public static class HandStageExtensions
    {
        public static string ToAbbr(this HandStage stage)
        {
            switch (stage)
            {
                case HandStage.Preflop:
                    return "Preflop";
                default:
                    return "Postflop";
            }
        }
    }
}
