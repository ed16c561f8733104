using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ClientServerCommon;
using Gurock.SmartInspect;
using ProductServerStandIn;
using Xunit;
using ZenreVex;

namespace CalsaLia.Tests.Senders
{
    public class EncryptedMessageSenderTests : IDisposable
    {
        /// <summary>
        /// The bound Within puts on each exchange; once it passes, the test fails instead of
        /// waiting.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);

        private readonly ProductServer server = new ProductServer(0);

        // The product's setting of its server, servers.txt, pointed at the stand-in on this machine.
        public EncryptedMessageSenderTests()
        {
            File.WriteAllText("servers.txt", $"127.0.0.1:{server.Port}");
            // Cleared here and in Dispose so no test keeps another's server info.
            ServersProvider.ServerInfo = null;
        }

        public void Dispose()
        {
            server.Dispose();
            File.Delete("servers.txt");
            ServersProvider.ServerInfo = null;
        }

        // As LicenseModule makes it.
        private EncryptedMessageSender NewSender()
        {
            var messageSender = new MessageSenderClient(ServersProvider.ServerInfo.ServerIp, ServersProvider.ServerInfo.Port, 10000);
            return new EncryptedMessageSender(
                messageSender,
                new Session(new SmartInspect("CalsaLia.Tests"), "Network"),
                new ClientPacketHeader("fingerprint", null, null, Environment.MachineName, null, ClientVersionInfo.Parse("3.2.1.177")),
                null);
        }

        // As Loader does it: the key first, then the request.
        private static async Task<T> Connected<T>(EncryptedMessageSender sender, IRequestClientPacket<T> request) where T : ServerAnswerPacket
        {
            await Within(sender.RequestKeyUntilConnectedAsync(null));
            return await Within(sender.RequestUntilConnectedAsync(request, null));
        }

        private static async Task<T> Within<T>(Task<T> task)
        {
            // The result is read only after the untyped overload has checked the time bound.
            await Within((Task)task);
            return await task;
        }

        private static async Task Within(Task task)
        {
            // WhenAny returns whichever task finishes first; if the delay wins, the task hung and
            // Assert.Same fails. Awaiting the task afterwards rethrows its exception, if any.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(Timeout)));
            await task;
        }

        [Fact]
        public async Task ClientExchangesKeysWithTheServerAndGetsTheVersionItAsks()
        {
            EncryptedMessageSender sender = NewSender();

            VersionInfo version = await Connected(sender, new VersionInfoRequest { CurrentClientVersion = "3.2.1.177" });

            Assert.Equal("3.2.1.177", version.CurrentVersion);
            Assert.False(version.IsRequired);
            Assert.False(version.IsUnsupported);
            // The key exchange has given the header a session.
            Assert.NotEqual(Guid.Empty, sender.Header.SessionId);
        }

        [Fact]
        public async Task LicenceAndTrialAreRefused()
        {
            EncryptedMessageSender sender = NewSender();

            SubscriptionInfo subscription = (await Connected(sender, new LicenseInfoRequest())).SubscriptionInfo(sender.Decryptor);
            // The same sender asks again without asking for a key again.
            TrialInfo trial = (await Within(sender.RequestUntilConnectedAsync(new TrialInfoRequest(), null))).TrialInfo(sender.Decryptor);

            Assert.False(subscription.IsActive);
            Assert.True(subscription.DateEnds <= DateTime.Now);
            Assert.False(trial.IsActive);
            Assert.Equal(0, trial.DaysLeft);
        }

        [Fact]
        public async Task RequestBeforeAnyKeyExchangesKeysAndIsAnswered()
        {
            EncryptedMessageSender sender = NewSender();
            var observer = new Observer();

            // RequestUntilConnected blocks, so it runs on the thread pool for Within to time it.
            // With no key yet, the sender reports the connection lost and then reconnected, in
            // that order.
            TableTitleData answer = await Within(Task.Run(() => sender.RequestUntilConnected(new TableTitleDataRequest { RoomId = 10, TableTitle = "Aludra #3" }, observer)));

            Assert.Equal("Aludra #3", answer.TableTitle);
            Assert.True(answer.IsOutOfLicenseLimits);
            Assert.Equal(new[] { "lost", "reconnected" }, observer.Events.ToArray());
        }

        [Fact]
        public void TamperedOrForeignPacketsFailVerifyAndForeignKeysCannotDecrypt()
        {
            using (var sender = new RSACryptoServiceProvider())
            using (var receiver = new RSACryptoServiceProvider())
            using (var other = new RSACryptoServiceProvider())
            {
                var sessionId = Guid.NewGuid();
                EncryptedPacket Packet() => EncryptedPacket.Encrypt(new VersionInfoRequest { CurrentClientVersion = "3.2.1.177" }, sessionId, receiver, null).Sign(sender);

                EncryptedPacket packet = Packet();
                Assert.True(packet.Verify(sender));
                Assert.Equal("3.2.1.177", ((VersionInfoRequest)packet.DecryptData(receiver, null)).CurrentClientVersion);

                // Flipping one bit of the encrypted data breaks the signature.
                packet.Data[packet.Data.Length - 1] ^= 1;
                Assert.False(packet.Verify(sender));

                packet = Packet();
                // The session id is part of what is signed, so changing it alone fails Verify.
                packet.SessionId = Guid.NewGuid();
                Assert.False(packet.Verify(sender));

                Assert.False(Packet().Verify(other));
                Assert.ThrowsAny<CryptographicException>(() => Packet().DecryptData(other, null));
                // Decrypting with a 32-byte array in place of the null the packet was encrypted
                // with fails.
                Assert.ThrowsAny<CryptographicException>(() => Packet().DecryptData(receiver, new byte[32]));
            }
        }

        private class Observer : IConnectionObserver
        {
            public readonly System.Collections.Generic.List<string> Events = new System.Collections.Generic.List<string>();

            public void OnConnectionLost() => Events.Add("lost");

            public void OnReconnected() => Events.Add("reconnected");
        }
    }
}
