using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>The filter packs a serial key holds: bought for life, or by subscription with days left.</summary>
    [ProtoContract]
    public class PurchasedPacksInfo
    {
        [ProtoMember(1)]
        public List<string> PurchasedPacksIds { get; set; } = new List<string>();

        [ProtoMember(2)]
        public List<SubscribedPackInfo> SubscribedPacks { get; set; } = new List<SubscribedPackInfo>();

        /// <summary>The packs usable now: the lifetime ones and the subscribed ones with days left.</summary>
        public IEnumerable<string> GetActivePacksIds()
        {
            // Null lists count as empty, and subscribed packs with 0 days or fewer drop out.
            // Distinct keeps a pack that is both bought and subscribed only once. Example: bought
            // {a}, subscribed {a: 3, b: 0} gives {a}.
            return (PurchasedPacksIds ?? new List<string>())
                .Concat((SubscribedPacks ?? new List<SubscribedPackInfo>()).Where(x => x.DaysLeft > 0).Select(x => x.PackId))
                .Distinct();
        }
    }

    [ProtoContract]
    public class SubscribedPackInfo
    {
        [ProtoMember(1)]
        public string PackId { get; set; }

        [ProtoMember(2)]
        public int DaysLeft { get; set; }
    }
}
