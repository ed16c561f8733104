/*
 * Starts empty: no TableTitleData kept by string key, and its own lock for that map.
 */
using System.Collections.Generic;
using ClientServerCommon;

namespace ZenreVex.Hud
{
    public partial class RemoteTitleHelperPSOnce
    {
        public RemoteTitleHelperPSOnce()
        {
            _lockObject = new object();
            _dict = new Dictionary<string, TableTitleData>();
        }
    }
}
