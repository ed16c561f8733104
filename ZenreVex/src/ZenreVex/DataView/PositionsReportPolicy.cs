/*
 * Groups report hands by position, folding finer seats into UTG or MP so reports show fewer
 * buckets.
 */
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class PositionsReportPolicy : IReportGroupPolicy
    {
        public object GetGroup(ReportHandData data)
        {
            // At tables that started with six or fewer players, MP1 maps to UTG and MP2 maps to MP
            // before any mask test runs.
            if (data.InitialPlayersCount <= 6)
            {
                if (data.Position == Positions.MP1)
                {
                    return Positions.UTG;
                }
                else if (data.Position == Positions.MP2)
                {
                    return Positions.MP;
                }
            }

            // Mask 896 is tested before mask 112, so a Position whose bits hit both masks becomes
            // UTG.
            if (((int)data.Position & 896) > 0)
            {
                return Positions.UTG;
            }
            else if (((int)data.Position & 112) > 0)
            {
                return Positions.MP;
            }

            return data.Position;
        }
    }
}
