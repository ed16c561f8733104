/*
 * Adds light-parsed hands to a cache, with a separate call that flushes it.
 */
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
    public interface ISaveHandLightService
    {
        void AddHandToCache(HandLightParseResult hand);

        void FlushCache();
    }
}
