using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Import;

namespace ZenreVex.Hud
{
	public partial class DeanonimManager
	{
		/// <summary>The real nicknames of PartyPoker's seats by table, taken from each hand auto-imported whose table
		/// TableByGamenumberProvider knows (HudModule registers it first).</summary>
		public DeanonimManager()
		{
			realNicknamesByTable = new Dictionary<IntPtr, string[]>();
			syncRoot = new object();
			// Resolved once here, so TableByGamenumberProvider must already be registered when
			// this is built.
			tableByGamenumberProvider = Workflow.Get<TableByGamenumberProvider>();
			// From here on every auto-imported hand reaches the handler. The handler takes
			// syncRoot, so it can run alongside GetRealNickname.
			Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(HandAutoImportedGlobalHandler);
		}
	}
}
