/*
 * Turns table titles into TableTitleData. On first use it asks a server which local parser type to
 * use, then parses titles with that parser and caches each result by title. The server call blocks
 * until connected. The lock stops concurrent callers from making the request twice or racing on
 * the cache.
 */
using ClientServerCommon;
using Common;
using ZenreVex.Common;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;

namespace ZenreVex.Hud
{
    public partial class RemoteTitleHelperPSOnce : ITableTitleDataHelper
    {
        private readonly object _lockObject;
        private ITableTitleDataHelper _titleDataHelper;
        private readonly Dictionary<string, TableTitleData> _dict;

        public TableTitleData GetData(string tableTitle)
        {
            lock (_lockObject)
            {
                if (_titleDataHelper == null)
                {
                    TableTitleData remoteData = global::Common.Workflow.Get<ClientServerCommon.IEncryptedMessageSender>().RequestUntilConnected(new TableTitleDataRequest
                    {
                        TableTitle = tableTitle,
                        RoomId = 10
                    }, new RemoteTableTitleDataConnectionLostObserver(tableTitle));
                    // An out-of-license reply is returned without setting a parser, so the next
                    // call asks the server again.
                    if (remoteData.IsOutOfLicenseLimits)
                    {
                        return remoteData;
                    }
                    // The reply's TypeName is resolved inside ZenreVex.Hud, for example TTPrs. An
                    // unknown name makes Type.GetType return null, and Activator.CreateInstance
                    // then throws.
                    _titleDataHelper = (ITableTitleDataHelper)Activator.CreateInstance(Type.GetType($"ZenreVex.Hud.{remoteData.TypeName}"));
                }
                if (!_dict.TryGetValue(tableTitle, out var value))
                {
                    if (_titleDataHelper == null)
                    {
                        throw new InvalidOperationException("undefined ttp");
                    }
                    value = _titleDataHelper.GetData(tableTitle);
                    // Null results are not cached, so that title is parsed again on every call.
                    if (value != null)
                    {
                        _dict.Add(tableTitle, value);
                    }
                    return value;
                }
                return value;
            }
        }
    }
}
