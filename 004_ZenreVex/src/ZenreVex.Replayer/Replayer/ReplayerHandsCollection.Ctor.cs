using System.Collections.Generic;
using ZenreVex.DataView;

namespace ZenreVex.Replayer
{
    public partial class ReplayerHandsCollection
    {
        /// <summary>The replayer's hand list over the hands given, each read from the database as the list scrolls to it.</summary>
        public ReplayerHandsCollection(List<HandIdViewProps> hands) : base(hands)
        {
        }
    }
}
