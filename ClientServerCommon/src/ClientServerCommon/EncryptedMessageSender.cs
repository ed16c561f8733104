/*
 * Wraps a message client so that each request or post travels as a signed, encrypted packet, after
 * an RSA key exchange that yields a session id. RequestKey makes a fresh local key pair and sends
 * its public key in a request signed with it. On a verified answer it keeps the server's public
 * key as the encryptor and stores the session id on the shared Header. Request and Post encrypt
 * with that encryptor and sign with the local key, and Request verifies and decrypts the reply.
 * The UntilConnected variants redo the key exchange after a failure, telling an optional observer,
 * and then resend.
 */
using Gurock.SmartInspect;
using Microsoft.ApplicationInsights;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace ClientServerCommon
{
    public partial class EncryptedMessageSender : IEncryptedMessageSender
    {
        private readonly MessageSenderClient client;
        private readonly Session log;
        private readonly TelemetryClient telemetry;
        /// <summary>
        /// Local key pair, replaced on every RequestKey call. It signs outgoing packets and
        /// decrypts answers.
        /// </summary>
        private RSACryptoServiceProvider decryptor;
        /// <summary>
        /// Built from the public key in the server's key answer. It encrypts outgoing packets and
        /// verifies the signatures on replies.
        /// </summary>
        private RSACryptoServiceProvider encryptor;
        /// <summary>
        /// Copied onto Header and passed to every Encrypt call.
        /// </summary>
        private Guid sessionId;
        /// <summary>
        /// Passed unchanged to each Encrypt and DecryptData call.
        /// </summary>
        private byte[] aesHelper;

        public ClientPacketHeader Header { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public RSACryptoServiceProvider Decryptor { [MethodImpl(MethodImplOptions.NoInlining)] get { return decryptor; } }

        public RSACryptoServiceProvider Encryptor { [MethodImpl(MethodImplOptions.NoInlining)] get { return encryptor; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task RequestKeyUntilConnectedAsync(IConnectionObserver observer)
        {
            // The observer hears nothing if the first attempt succeeds.
            if (!await RequestKeyAsync())
            {
                observer?.OnConnectionLost();
                // Loops until a key exchange succeeds, so the method does not return before then.
                while (!await RequestKeyAsync())
                {
                }
                observer?.OnReconnected();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RequestKeyUntilConnected(IConnectionObserver observer)
        {
            if (!RequestKey())
            {
                observer?.OnConnectionLost();
                while (!RequestKey())
                {
                }
                observer?.OnReconnected();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> RequestKeyAsync()
        {
            // Runs the synchronous RequestKey on a task-pool thread.
            return await Task<bool>.Factory.StartNew(RequestKey);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RequestKey()
        {
            var sw = Stopwatch.StartNew();
            try
            {
                byte[] supportKey;
                {
                    // A new pair on each attempt, so the public key that is sent and the signature
                    // on the request come from the same pair.
                    decryptor = new RSACryptoServiceProvider();
                    supportKey = AssymetricCryptHelper.ExportPublicKey(Decryptor);
                }
                var answer = client.Request<AssymetricOpenedKeyAnswer>(new AssymetricOpenedKeyRequest
                {
                    Header = Header,
                    Key = supportKey
                }.Sign(Decryptor));
                // A null answer falls through to the shared failure path at the end, which records
                // a failed request.
                if (answer != null)
                {
                    encryptor = AssymetricCryptHelper.GetPublicCryptor(answer.Key);

                    // If verification fails, encryptor has already been replaced, but sessionId
                    // and Header keep their old values.
                    if (answer.Verify(Encryptor))
                    {
                        sessionId = answer.SessionId;
                        // Later packets that arrive with a null header get this Header, so they
                        // carry the new session id.
                        Header.SessionId = sessionId;
                        log.WatchString("SessionId", sessionId.ToString());
                        telemetry?.TrackRequest("AssymetricOpenedKeyRequest", DateTime.Now, sw.Elapsed, null, true);
                        return true;

                    }

                    telemetry?.TrackEvent("Failed to decrypt received public key");
                    telemetry?.TrackRequest("AssymetricOpenedKeyRequest", DateTime.Now, sw.Elapsed, null, false);
                    return false;
                }
            }
            catch (IOException e)
            {
                // An IOException is logged as a timeout. Both catches swallow the error and return
                // false, which keeps the retry loops going.
                log.LogException("Can't get public key due to timeout", e);
            }
            catch (Exception e)
            {
                log.LogException("can't get public key", e);
            }
            telemetry?.TrackRequest("AssymetricOpenedKeyRequest", DateTime.Now, sw.Elapsed, null, false);
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TAnswer> RequestUntilConnectedAsync<TAnswer>(IRequestClientPacket<TAnswer> packet, IConnectionObserver observer) where TAnswer : ServerAnswerPacket
        {
#pragma warning disable RCS1075 // Avoid empty catch clause that catches System.Exception.
            // A null result or any exception from RequestAsync leads to the reconnect path below.
            try
            {
                var result = await RequestAsync(packet);
                if (result != null)
                {
                    return result;
                }
            }
#pragma warning restore RCS1075 // Avoid empty catch clause that catches System.Exception.
            catch (Exception e)
            {
                log?.LogException($"in RequestUntilConnectedAsync<{typeof(TAnswer)}", e);
            }
            observer?.OnConnectionLost();
            // If the first key attempt also fails, the observer is told of the loss and
            // reconnection twice: once here and once inside the key loop.
            await RequestKeyUntilConnectedAsync(observer);
            observer?.OnReconnected();
            // Resends the same packet by calling itself, so this method returns only a non-null
            // answer.
            return await RequestUntilConnectedAsync(packet, observer);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TAnswer RequestUntilConnected<TAnswer>(IRequestClientPacket<TAnswer> packet, IConnectionObserver observer) where TAnswer : ServerAnswerPacket
        {
            TAnswer result = null;
            #pragma warning disable RCS1075 // Avoid empty catch clause that catches System.Exception.
            try
            {
                result = Request(packet);

            }
            #pragma warning restore RCS1075 // Avoid empty catch clause that catches System.Exception.
            catch (Exception e)
            {
                // Logged and swallowed. result stays null, so the reconnect path below runs.
                log?.LogException($"in RequestUntilConnected<{typeof(TAnswer)}", e);
            }
            if (result != null)
            {
                return result;
            }
            observer?.OnConnectionLost();
            RequestKeyUntilConnected(observer);
            observer?.OnReconnected();
            // Same resend as the async variant; only a non-null answer ends the recursion.
            return RequestUntilConnected(packet, observer);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<TAnswer> RequestAsync<TAnswer>(IRequestClientPacket<TAnswer> packet) where TAnswer : ServerAnswerPacket
        {
            // Runs the synchronous Request on a task-pool thread.
            return await Task<TAnswer>.Factory.StartNew(() => Request(packet));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TAnswer Request<TAnswer>(IRequestClientPacket<TAnswer> packet) where TAnswer : ServerAnswerPacket
        {
            // Only fills in a missing header. A header the caller set is kept as it is.
            if (packet.Header == null)
                packet.Header = Header;
            var sw = Stopwatch.StartNew();
            var start = DateTime.Now;
            EncryptedPacket encryptedPacket;
            try
            {
                log.IncCounter("R." + packet.GetType().Name);
                log.LogObject(Level.Verbose, "R." + packet.GetType(), packet);
                {

                    // Encrypted with the server's key, then signed with the local private key, so
                    // the server can check who sent it.
                    encryptedPacket = EncryptedPacket.Encrypt(packet, sessionId, Encryptor, aesHelper).Sign(Decryptor);
                }
                // If the reply is not an EncryptedPacket, the cast throws. That exception is
                // outside the IOException catch and reaches the caller.
                var answerEncrypted = (EncryptedPacket)client.Request(encryptedPacket);
                // A reply whose signature fails returns null, which the UntilConnected variants
                // treat as a lost connection.
                if (answerEncrypted.Verify(Encryptor))
                {
                    var answer = (TAnswer)answerEncrypted?.DecryptData(Decryptor, aesHelper);
                    sw.Stop();
                    if (answer != null)
                    {
                        log.IncCounter("A." + answer.GetType().Name);
                        log.LogObject(Level.Verbose, "A." + answer.GetType().Name, answer);
                        // The elapsed time covers encryption, the round trip and decryption.
                        log.WatchInt(Level.Verbose, "Request Time (ms)", (int)sw.Elapsed.TotalMilliseconds);
                    }
                    return answer;
                }
                return null;
            }
            catch (IOException ex)
            {
                // Rethrown after logging, so the UntilConnected callers see it and reconnect.
                log.LogException("Timeout reached in EncryptedMessageSender.Request", ex);
                throw;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Post(IClientPacket packet)
        {
            // Same header rule as Request.
            if (packet.Header == null)
                packet.Header = Header;
            log.IncCounter("Post." + packet.GetType().Name);
            log.LogObject(Level.Verbose, "Post." + packet.GetType(), packet);
            {
                EncryptedPacket packetEncypted = EncryptedPacket.Encrypt(packet, sessionId, Encryptor, aesHelper).Sign(Decryptor);
                // Sent without waiting for or verifying any reply.
                client.Post(packetEncypted);
            }

        }
    }
}
