using Common;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
    public class Update3_2_1_177 : IUpdateStartupHandler
    {
        public string Version => "3.2.1.177";

        public void OnUpdatedFirstRun()
        {
            UpdateFilters();
        }

        public static void UpdateFilters()
        {
            Workflow.Get<Repository<Filter>>().ListObjects.
                Where( x => !x.IsUpdatedIn3_2_1_177 ).
                ForEach( x =>
                         {
                             // Only an exact match to the full ten-seat set is widened; actions
                             // limited to some of the seats keep their positions unchanged.
                             x.GetAllActions().
                               Where( y => y.Positions == ( Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB ) ).
                               ForEach( y => y.Positions = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB );

                             x.SaveEntity();
                             x.IsUpdatedIn3_2_1_177 = true;
                         } );
        }
    }
}
