using System.Security.Cryptography;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// The server's answer about a serial key's licence. Its subscription and packs stay encrypted for the client's
    /// key while the answer is kept: each read decrypts them with the client's private key.
    /// </summary>
    [ProtoContract]
    public class LicenseInfoAnswer : ServerAnswerPacket
    {
        [ProtoMember(1)]
        public EncryptedPacket EncryptedSubscriptionInfo { get; set; }

        [ProtoMember(2)]
        public EncryptedPacket EncryptedPurchasedPacksInfo { get; set; }

        [ProtoMember(3)]
        public string ChangeSubscriptionPlanUrl { get; set; }

        [ProtoMember(4)]
        public string ExtendSubscriptionUrl { get; set; }

        public SubscriptionInfo SubscriptionInfo(RSACryptoServiceProvider decryptor)
        {
            // Null when the server sent no subscription part. With a decryptor other than the
            // client's private key, DecryptKey throws. The null aesKey accepts any AES key.
            return (SubscriptionInfo)EncryptedSubscriptionInfo?.DecryptData(decryptor, null);
        }

        public PurchasedPacksInfo PurchasedPacksInfo(RSACryptoServiceProvider decryptor)
        {
            // Each call decrypts again; the result is not kept.
            return (PurchasedPacksInfo)EncryptedPurchasedPacksInfo?.DecryptData(decryptor, null);
        }
    }
}
