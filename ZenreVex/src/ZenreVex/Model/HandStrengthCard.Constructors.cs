using System.Collections.Generic;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    public partial class HandStrengthCard
    {
        /// <summary>An empty card: no items, no conditions.</summary>
        public HandStrengthCard()
        {
            // Items is never null after construction; a new card is empty.
            Items = new List<ProtoObject>();
        }
    }
}
