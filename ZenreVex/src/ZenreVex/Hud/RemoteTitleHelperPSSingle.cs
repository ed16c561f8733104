/*
 * Requests title data from the remote service once and returns that same cached result for every
 * later call, whatever title is passed.
 */
using ClientServerCommon;
using Common;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud;

public class RemoteTitleHelperPSSingle : ITableTitleDataHelper
{
	private readonly object LOCK = new object();

	private TableTitleData cached_titledata;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public TableTitleData GetData(string tableTitle)
	{
		lock (LOCK)
		{
			// Only the first caller's title is sent; if the reply is null, the next call requests
			// again.
			if (cached_titledata == null)
			{
				cached_titledata = Workflow.Get<IEncryptedMessageSender>().RequestUntilConnected(new TableTitleDataRequest
				{
					RoomId = 10,
					TableTitle = tableTitle
				}, new RemoteTableTitleDataConnectionLostObserver(tableTitle));
			}
			return cached_titledata;
		}
	}
}
