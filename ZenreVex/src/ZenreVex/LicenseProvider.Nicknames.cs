using ClientServerCommon;
using ZenreVex.Poker;

namespace ZenreVex
{
    public partial class LicenseProvider
    {
        /// <summary>
        /// A subscription bound to nicknames covers only the nicknames the licence allows; a nickname the licence
        /// does not name, or names as prohibited, is refused.
        /// </summary>
        public static bool IsAllowedFor(Rooms room, string nickname, SubscriptionInfo subscriptionInfo)
        {
            // A subscription not bound to nicknames allows every player.
            if (!subscriptionInfo.IsBoundToNickname)
                return true;

            var player = new NicknameRoom { Nickname = nickname, Room = room };
            // Both lists are read under syncRoot.
            lock (syncRoot)
            {
                // A prohibition wins over an allowed entry for the same nickname and room.
                if (ProhibitedNickanmes.Contains(player))
                    return false;

                return AllowedNicknames.Contains(player);
            }
        }
    }
}
