using Common;
using ZenreVex.Common;
using ZenreVex.Database;

namespace ZenreVex.Hud
{
	public partial class DynamicHandHelperPartyCaption
	{
		/// <summary>PartyPoker's hands from its caption messages; the hero from the provider given when the hand lacks it.</summary>
		public DynamicHandHelperPartyCaption(IHeronameProvider heroNameProvider)
		{
			_heroNameProvider = heroNameProvider;
			// Game numbers already returned once. The first hand of each number is flagged as
			// startup.
			_gameNumbers = new ExpirableHashSet<long>();
			_regHelper = Workflow.Get<IRegHelper>();
		}
	}
}
