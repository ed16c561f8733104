using System;
using System.Collections.Generic;

namespace ZenreVex.Common
{
    public partial class DragInfo
    {
        /// <summary>An empty drag: the data go in through AddData and AddDataAndCast.</summary>
        public DragInfo()
        {
            // Datas starts non-null, so the Add and Get methods need no null check.
            Datas = new Dictionary<Type, object>();
        }
    }
}
