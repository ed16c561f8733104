/*
 * Returns one IHeronameProvider per room, made on first request and kept in a static dictionary
 * under a lock, so every caller for a room shares one instance. PokerStars gets
 * HeroNameProviderPS; every other room gets a HeroNameProviderByHh built for that room.
 */
using System.Collections.Generic;

using ZenreVex.Poker;
using ZenreVex.Config;

namespace ZenreVex.Hud
{
    public class HeronameProviderFactory
    {
        	private static readonly Dictionary<Rooms, IHeronameProvider> cached = new Dictionary<Rooms, IHeronameProvider>();

		public static IHeronameProvider GetHeronameProvider(Rooms room)
		{
			IHeronameProvider provider;
			lock (cached)
			{
				//try get cached
				if (cached.TryGetValue(room, out provider))
				{
					return provider;
				}
				//add new
				if (room == Rooms.PokerStars)
				{
					provider = new HeroNameProviderPS();
				}
				else
				{
					provider = new HeroNameProviderByHh(room);
				}
				cached.Add(room, provider);
			}
			return provider;
		}
    }
}
