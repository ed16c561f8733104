using System.Collections.Generic;
using ZenreVex.DataModel;

namespace ZenreVex.Database
{
    public class PsdStatMap
    {
        public Dictionary<ushort, StatData> Data;

        public void Add (Dictionary<ushort, StatData> data)
        {
            // Порядок блокировки критичен!
            // Если сначала data, а потом Data, то может получиться deadlock от одновременного прибавления игровой информации и продолжения мапинга
            lock (Data)
            {
                foreach (KeyValuePair<ushort, StatData> filter in data)
                {
                    StatData statData = null;
                    // For an existing key the incoming counts are added into it. A new key stores
                    // the incoming StatData object itself, so both maps share it afterwards.
                    if (Data.TryGetValue(filter.Key, out statData))
                    {
                        statData.IncrementExpressionsVariables(filter.Value);
                    }
                    else
                    {
                        Data.Add(filter.Key, filter.Value);
                    }
                }                
            }
        }
    }
}
