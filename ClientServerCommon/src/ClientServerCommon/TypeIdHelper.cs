using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientServerCommon
{
    /// <summary>
    /// The number each packet type has on the wire: a packet is written as a protobuf message with a length prefix
    /// whose field number is its type's id, so the reader knows what to deserialize.
    /// </summary>
    public static class TypeIdHelper
    {
        /// <summary>
        /// Each id is a protobuf field number, so it must be 1 or more and must not change once in
        /// use. A type listed twice makes ToDictionary below throw, which fails the static
        /// initialization of TypeIdHelper.
        /// </summary>
        private static readonly Dictionary<int, Type> Types = new Dictionary<int, Type>
        {
            { 1, typeof(AssymetricOpenedKeyRequest) },
            { 2, typeof(AssymetricOpenedKeyAnswer) },
            { 3, typeof(EncryptedPacket) },
            { 4, typeof(LastUpdateFileRequest) },
            { 10, typeof(VersionInfoRequest) },
            { 11, typeof(VersionInfo) },
            { 12, typeof(LicenseInfoRequest) },
            { 13, typeof(LicenseInfoAnswer) },
            { 14, typeof(TrialInfoRequest) },
            { 15, typeof(TrialInfoAnswer) },
            { 16, typeof(PokerMasterLicenseRequest) },
            { 17, typeof(PokerMasterLicenseAnswer) },
            { 18, typeof(TableTitleDataRequest) },
            { 19, typeof(TableTitleData) },
            { 20, typeof(SubscriptionInfo) },
            { 21, typeof(PurchasedPacksInfo) },
            { 22, typeof(TrialInfo) },
            { 23, typeof(PokerMasterSubscriptionInfo) },
            { 24, typeof(PokerMasterTrialInfo) },
        };

        private static readonly Dictionary<Type, int> Ids = Types.ToDictionary(x => x.Value, x => x.Key);

        public static int GetTypeId(object packet)
        {
            if (packet == null)
                throw new ArgumentNullException(nameof(packet));
            // The lookup is by exact runtime type, so a subclass of a listed type is not a packet.
            if (!Ids.TryGetValue(packet.GetType(), out int id))
                throw new ArgumentException($"{packet.GetType()} is not a packet", nameof(packet));
            return id;
        }

        /// <summary>The type of an id, or null for an id no packet has.</summary>
        public static Type GetTypeById(int id)
        {
            // Gives null instead of throwing; DecryptData then reports the unknown id itself.
            return Types.TryGetValue(id, out Type type) ? type : null;
        }
    }
}
