/*
 * Keeps the PokerMaster subscription and trial as encrypted packets; each accessor decrypts again
 * on every call with the client's private key, and Log decrypts both to write them to a
 * SmartInspect session.
 */
using System.Security.Cryptography;
using Gurock.SmartInspect;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>The server's answer about the PokerMaster subscription and trial, kept encrypted for the client's key (see LicenseInfoAnswer).</summary>
    [ProtoContract]
    public class PokerMasterLicenseAnswer : ServerAnswerPacket
    {
        [ProtoMember(1)]
        public EncryptedPacket EncryptedSubscriptionInfo { get; set; }

        [ProtoMember(2)]
        public EncryptedPacket EncryptedTrialInfo { get; set; }

        [ProtoMember(3)]
        public string PurchaseUrl { get; set; }

        public PokerMasterSubscriptionInfo PokerMasterSubscriptionInfo(RSACryptoServiceProvider decryptor)
        {
            // A null packet gives null; passing null as aesKey skips the check of which AES key
            // was used, and the cast throws when the TypeId maps to another type.
            return (PokerMasterSubscriptionInfo)EncryptedSubscriptionInfo?.DecryptData(decryptor, null);
        }

        public PokerMasterTrialInfo TrialInfo(RSACryptoServiceProvider decryptor)
        {
            return (PokerMasterTrialInfo)EncryptedTrialInfo?.DecryptData(decryptor, null);
        }

        public void Log(Session log, RSACryptoServiceProvider decryptor)
        {
            log.LogObject("PokerMaster subscription", PokerMasterSubscriptionInfo(decryptor));
            log.LogObject("PokerMaster trial", TrialInfo(decryptor));
        }
    }
}
