using System.Collections.Generic;

namespace ZenreVex.ParseAndProcess
{
    /// <summary>
    /// One pot of an all-in showdown: its size, the board it is played on (null for preflop) and who can win it.
    /// </summary>
    public class SidePotData
    {
        public double PotSize;
        public string Board;
        public List<string> Pretenders;
    }
}
