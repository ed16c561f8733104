using Gurock.SmartInspect;
using Microsoft.ApplicationInsights;
using System.Security.Cryptography;

namespace ClientServerCommon
{
    public partial class EncryptedMessageSender
    {
        /// <summary>The sender of one client: its AES key, made here, encrypts its packets for the whole run.</summary>
        public EncryptedMessageSender(MessageSenderClient client, Session log, ClientPacketHeader header, TelemetryClient telemetry)
        {
            this.client = client;
            this.log = log;
            this.telemetry = telemetry;
            Header = header;
            // Only the key is kept; Aes.Create makes a 256-bit one by default. Each sender keeps
            // one key for its whole life.
            using (Aes aes = Aes.Create())
                aesHelper = aes.Key;
        }
    }
}
