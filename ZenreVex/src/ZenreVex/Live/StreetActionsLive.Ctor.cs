/*
 * Starts a street's record of live actions: the street given, no actions yet.
 */
using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.Live
{
    public partial class StreetActionsLive
    {
        public StreetActionsLive(Streets street)
        {
            Street = street;
            Actions = new List<ActionDataLive>();
        }
    }
}
