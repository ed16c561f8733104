// Stand-in for the product's server, which cannot be had: a TCP server on 127.0.0.1 that speaks the client's
// protocol through ClientServerCommon's own classes. It exchanges RSA keys with a client (AssymetricOpenedKeyRequest),
// then verifies and decrypts its EncryptedPackets and answers them encrypted for the client. It answers a version
// request with the version it is asked about, and refuses every licence, trial and PokerMaster licence (inactive,
// no days left) and every remote title parse (out of licence limits).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using ClientServerCommon;

namespace ProductServerStandIn
{
    public sealed class ProductServer : IDisposable
    {
        private const int ReadTimeoutMilliseconds = 10000;

        private readonly TcpListener listener;
        private readonly RSACryptoServiceProvider serverKey = new RSACryptoServiceProvider();
        private readonly ConcurrentDictionary<Guid, RSACryptoServiceProvider> clientKeys = new ConcurrentDictionary<Guid, RSACryptoServiceProvider>();

        /// <param name="port">the port to listen on, on 127.0.0.1 only; 0 takes a free one (see Port)</param>
        public ProductServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "ProductServerStandIn" }.Start();
        }

        public int Port { get; }

        public void Dispose()
        {
            listener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(tcp));
            }
        }

        /// <summary>Reads one packet and writes its answer; a packet it cannot verify or has no answer for closes the connection.</summary>
        private void Serve(TcpClient tcp)
        {
            using (tcp)
            {
                try
                {
                    tcp.ReceiveTimeout = ReadTimeoutMilliseconds;
                    NetworkStream stream = tcp.GetStream();
                    object packet = MessageSenderClient.ReadPacket(stream);
                    object answer;
                    lock (serverKey)
                        answer = Answer(packet);
                    if (answer != null)
                        MessageSenderClient.WritePacket(stream, answer);
                }
                catch (Exception e)
                {
                    Trace.WriteLine("ProductServerStandIn: " + e);
                }
            }
        }

        private object Answer(object packet)
        {
            if (packet is AssymetricOpenedKeyRequest keyRequest)
            {
                RSACryptoServiceProvider clientKey = AssymetricCryptHelper.GetPublicCryptor(keyRequest.Key);
                if (!keyRequest.Verify(clientKey))
                    return null;
                var sessionId = Guid.NewGuid();
                clientKeys[sessionId] = clientKey;
                return new AssymetricOpenedKeyAnswer { Key = AssymetricCryptHelper.ExportPublicKey(serverKey), SessionId = sessionId }.Sign(serverKey);
            }

            if (packet is EncryptedPacket encrypted
                && clientKeys.TryGetValue(encrypted.SessionId, out RSACryptoServiceProvider sessionKey)
                && encrypted.Verify(sessionKey))
            {
                ServerAnswerPacket answer = AnswerRequest(encrypted.DecryptData(serverKey, null), encrypted.SessionId, sessionKey);
                return answer == null
                    ? null
                    : EncryptedPacket.Encrypt(answer, encrypted.SessionId, sessionKey, encrypted.DecryptKey(serverKey)).Sign(serverKey);
            }

            return null;
        }

        /// <summary>The answer to a request; null for a posted packet, which the closed connection confirms.</summary>
        private static ServerAnswerPacket AnswerRequest(object request, Guid sessionId, RSACryptoServiceProvider clientKey)
        {
            EncryptedPacket Seal(object info) => EncryptedPacket.Encrypt(info, sessionId, clientKey, null);

            switch (request)
            {
                case VersionInfoRequest version:
                    return new VersionInfo { CurrentVersion = version.CurrentClientVersion };
                case LicenseInfoRequest _:
                    return new LicenseInfoAnswer
                    {
                        EncryptedSubscriptionInfo = Seal(new SubscriptionInfo { IsEmpty = true, IsActive = false, DateEnds = DateTime.Now }),
                        EncryptedPurchasedPacksInfo = Seal(new PurchasedPacksInfo())
                    };
                case TrialInfoRequest _:
                    return new TrialInfoAnswer { EncryptedTrialInfo = Seal(new TrialInfo { IsActive = false, DateEnds = DateTime.Now, DaysLeft = 0 }) };
                case PokerMasterLicenseRequest _:
                    return new PokerMasterLicenseAnswer
                    {
                        EncryptedSubscriptionInfo = Seal(new PokerMasterSubscriptionInfo { IsActive = false, DaysLeft = 0 }),
                        EncryptedTrialInfo = Seal(new PokerMasterTrialInfo { IsActive = false, DaysLeft = 0 })
                    };
                case TableTitleDataRequest title:
                    return new TableTitleData { TableTitle = title.TableTitle, IsOutOfLicenseLimits = true };
                default:
                    return null;
            }
        }
    }
}
