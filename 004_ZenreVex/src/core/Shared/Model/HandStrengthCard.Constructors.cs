using System.Collections.Generic;

namespace ZenreVex.Model
{
    public partial class HandStrengthCard
    {
        /// <summary>An empty card: no items, no conditions.</summary>
        public HandStrengthCard()
        {
            Items = new List<ProtoObject>();
        }
    }
}
