using System.Security.Cryptography;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>The server's answer about a machine's trial, kept encrypted for the client's key (see LicenseInfoAnswer).</summary>
    [ProtoContract]
    public class TrialInfoAnswer : ServerAnswerPacket
    {
        [ProtoMember(1)]
        public EncryptedPacket EncryptedTrialInfo { get; set; }

        [ProtoMember(2)]
        public string PurchaseUrl { get; set; }

        public TrialInfo TrialInfo(RSACryptoServiceProvider decryptor)
        {
            // Null when the server sent no trial part. Each call decrypts again with the client's
            // private key.
            return (TrialInfo)EncryptedTrialInfo?.DecryptData(decryptor, null);
        }
    }
}
