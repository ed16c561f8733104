/*
 * Exposes the sender's RSA decryptor and a request whose answer type the packet's interface fixes.
 */
using System.Security.Cryptography;

namespace ClientServerCommon
{
    public interface IEncryptedMessageSender
    {
        RSACryptoServiceProvider Decryptor { get; }

        TAnswer RequestUntilConnected<TAnswer>(IRequestClientPacket<TAnswer> packet, IConnectionObserver observer) where TAnswer : ServerAnswerPacket;
    }
}
