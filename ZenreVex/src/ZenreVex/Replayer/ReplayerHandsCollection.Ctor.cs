using System.Collections.Generic;
using ZenreVex.DataView;

namespace ZenreVex.Replayer
{
    public partial class ReplayerHandsCollection
    {
        /// <summary>
        /// The replayer's hand list over the hands given, each read from the database as the list scrolls to it; the
        /// hands the list it came from had already loaded (its first ones) are in it at once, the rest follow them.
        /// </summary>
        public ReplayerHandsCollection(List<HandIdViewProps> hands, List<ReplayerHandListItemViewModel> loadedHands = null)
            : base(hands, loadedHands)
        {
        }
    }
}
