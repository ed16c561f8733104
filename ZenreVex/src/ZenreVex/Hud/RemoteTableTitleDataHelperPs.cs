/*
 * Fetches title data for each distinct table title from a remote service and caches it per title,
 * so later calls for the same title are served locally. The lock serialises all callers, so one
 * slow request holds up every other lookup.
 */
using ClientServerCommon;
using Common;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex.Hud;

public class RemoteTableTitleDataHelperPs : ITableTitleDataHelper
{
	private readonly Dictionary<string, TableTitleData> h_dict_title_data = new Dictionary<string, TableTitleData>();

	private readonly object LOCK = new object();

	[MethodImpl(MethodImplOptions.NoInlining)]
	public TableTitleData GetData(string tableTitle)
	{
		lock (LOCK)
		{
			if (h_dict_title_data.TryGetValue(tableTitle, out var value))
			{
				return value;
			}
			value = Workflow.Get<IEncryptedMessageSender>().RequestUntilConnected(new TableTitleDataRequest
			{
				RoomId = 10,
				TableTitle = tableTitle
			}, new RemoteTableTitleDataConnectionLostObserver(tableTitle));
			// Add cannot hit a duplicate key because the lookup above ran under the same lock.
			h_dict_title_data.Add(tableTitle, value);
			return value;
		}
	}
}
