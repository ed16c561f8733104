/*
 * Init registers RangeResearchDbServiceOnlyPlayers with Workflow as the IRangeResearchDbService.
 */
using Common;
using ZenreVex.Common;

namespace ZenreVex.RangeResearch
{
    public class RangeResearchModule
    {
        public void Init()
        {
            Workflow.RegisterInstance<IRangeResearchDbService>(new RangeResearchDbServiceOnlyPlayers());
        }
    }
}
