using System;
using System.Security.Cryptography;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>The key exchange's answer: the server's public RSA key and the new session's id, signed with the server's private key.</summary>
    [ProtoContract]
    public class AssymetricOpenedKeyAnswer : ServerAnswerPacket
    {
        [ProtoMember(1)]
        public byte[] Key { get; set; }

        [ProtoMember(2)]
        public Guid SessionId { get; set; }

        [ProtoMember(3)]
        public byte[] Signature { get; set; }

        public AssymetricOpenedKeyAnswer Sign(RSACryptoServiceProvider signer)
        {
            Signature = AssymetricCryptHelper.Sign(signer, SignedData());
            return this;
        }

        public bool Verify(RSACryptoServiceProvider verifier)
        {
            return AssymetricCryptHelper.Verify(verifier, SignedData(), Signature);
        }

        private byte[] SignedData()
        {
            // The key and the 16 bytes of the session id are signed together, so neither can be
            // swapped alone.
            return AssymetricCryptHelper.Join(Key, SessionId.ToByteArray());
        }
    }
}
