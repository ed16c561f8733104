using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// A packet sent under encryption: the packet's protobuf bytes encrypted with AES, the AES key encrypted with the
    /// receiver's public RSA key, and the whole signed with the sender's private RSA key.
    /// </summary>
    [ProtoContract]
    public class EncryptedPacket
    {
        /// <summary>
        /// The field numbers are the wire contract with the other side. Renumbering a field breaks
        /// packets built the other way.
        /// </summary>
        [ProtoMember(1)]
        public Guid SessionId { get; set; }

        [ProtoMember(2)]
        public int TypeId { get; set; }

        [ProtoMember(3)]
        public byte[] Key { get; set; }

        [ProtoMember(4)]
        public byte[] IV { get; set; }

        [ProtoMember(5)]
        public byte[] Data { get; set; }

        [ProtoMember(6)]
        public byte[] Signature { get; set; }

        /// <summary>Encrypts a packet for the holder of the private key of encryptor, with the AES key given (a new one when null).</summary>
        public static EncryptedPacket Encrypt(object packet, Guid sessionId, RSACryptoServiceProvider encryptor, byte[] aesKey)
        {
            using (Aes aes = Aes.Create())
            {
                // aes.Key is a fresh random key, and a given aesKey replaces it. The IV is always
                // the new random one.
                byte[] key = aesKey ?? aes.Key;
                byte[] data;
                using (var stream = new MemoryStream())
                {
                    // NonGeneric serializes by the runtime type. TypeId below must name that same
                    // type, or DecryptData reads the bytes as another contract.
                    Serializer.NonGeneric.Serialize(stream, packet);
                    data = stream.ToArray();
                }
                return new EncryptedPacket
                {
                    SessionId = sessionId,
                    TypeId = TypeIdHelper.GetTypeId(packet),
                    Key = encryptor.Encrypt(key, true),
                    IV = aes.IV,
                    Data = SymmetricCryptHelper.Encrypt(data, key, aes.IV)
                };
            }
        }

        public EncryptedPacket Sign(RSACryptoServiceProvider signer)
        {
            // This signs the other five fields. Any of them changed after signing makes Verify
            // fail.
            Signature = AssymetricCryptHelper.Sign(signer, SignedData());
            return this;
        }

        public bool Verify(RSACryptoServiceProvider verifier)
        {
            return AssymetricCryptHelper.Verify(verifier, SignedData(), Signature);
        }

        /// <summary>The AES key of the packet, decrypted with the receiver's private key.</summary>
        public byte[] DecryptKey(RSACryptoServiceProvider decryptor)
        {
            return decryptor.Decrypt(Key, true);
        }

        /// <summary>
        /// Decrypts the packet with the receiver's private key. When aesKey is given, the packet must be encrypted
        /// with that key: the server answers a client with the key of the client's request.
        /// </summary>
        public object DecryptData(RSACryptoServiceProvider decryptor, byte[] aesKey)
        {
            byte[] key = DecryptKey(decryptor);
            // The key is checked before the data is decrypted, so a packet under another key fails
            // here and not in the AES padding.
            if (aesKey != null && !key.SequenceEqual(aesKey))
                throw new CryptographicException("The packet is not encrypted with this client's key");
            Type type = TypeIdHelper.GetTypeById(TypeId) ?? throw new CryptographicException($"Unknown packet type {TypeId}");
            using (var stream = new MemoryStream(SymmetricCryptHelper.Decrypt(Data, key, IV)))
                return Serializer.NonGeneric.Deserialize(type, stream);
        }

        private byte[] SignedData()
        {
            // The order of the joined fields is part of the signature, so the sender and the
            // receiver must join them alike. Signature is left out because it signs this.
            return AssymetricCryptHelper.Join(SessionId.ToByteArray(), BitConverter.GetBytes(TypeId), Key, IV, Data);
        }
    }
}
