/*
 * Carries the client's public key in the first exchange, before any session exists, so it is
 * signed rather than encrypted; Sign and Verify both build the same length-prefixed block through
 * Join.
 */
using System.Security.Cryptography;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>The key exchange's request: the client's public RSA key, signed with its private key. Sent unencrypted.</summary>
    [ProtoContract]
    public class AssymetricOpenedKeyRequest : IRequestClientPacket<AssymetricOpenedKeyAnswer>
    {
        [ProtoMember(1)]
        public ClientPacketHeader Header { get; set; }

        [ProtoMember(2)]
        public byte[] Key { get; set; }

        [ProtoMember(3)]
        public byte[] Signature { get; set; }

        public AssymetricOpenedKeyRequest Sign(RSACryptoServiceProvider signer)
        {
            // The signed block holds Key alone; a null Key joins with length -1, so its signature
            // never verifies against an empty key's 0.
            Signature = AssymetricCryptHelper.Sign(signer, AssymetricCryptHelper.Join(Key));
            return this;
        }

        public bool Verify(RSACryptoServiceProvider verifier)
        {
            return AssymetricCryptHelper.Verify(verifier, AssymetricCryptHelper.Join(Key), Signature);
        }
    }
}
