/*
 * Sets up the client's server connection at startup. It registers a fingerprint provider and logs
 * identifying values, then builds a MessageSenderClient for the ServersProvider address. That
 * client is wrapped in an EncryptedMessageSender whose packet header carries the fingerprint,
 * serial key, machine name, used pack ids and version. The sender is registered under its concrete
 * type and IEncryptedMessageSender.
 */
using ClientServerCommon;
using Common;
using ZenreVex.Common;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace ZenreVex
{
	public class LicenseModule
	{ 
		/// <summary>
		/// Nothing in this class assigns it, so MessageSenderClient receives 0.
		/// </summary>
		private int _waitWhilePacketIsConfirmedMilliseconds;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Initialize()
		{
			// Must precede the Workflow.Get calls below, which resolve this instance.
			Workflow.RegisterInstance<IFingerPrintProvider>(new FingerPrintProvider());

			LogSessions.Main.LogString("FingerPrint", Workflow.Get<IFingerPrintProvider>().GetFingerPrint());

			var messageSender = new MessageSenderClient(ServersProvider.ServerInfo.ServerIp, ServersProvider.ServerInfo.Port, _waitWhilePacketIsConfirmedMilliseconds);
			// Reading SerialKey here loads it from the options file on first access; it is null
			// when no key is stored.
			var encryptedMessageSender = new EncryptedMessageSender(
				messageSender,
				LogSessions.Network,
				new ClientPacketHeader(Workflow.Get<IFingerPrintProvider>().GetFingerPrint(), SerialKeyProvider.SerialKey, null, Environment.MachineName, PacksProvider.UsedPacksIds, VersionProvider.Version),
				Telemetry.Telemetric.Main);

            // Logs only whether a key exists, never the key itself.
            LogSessions.Main.LogString("SerialKey", SerialKeyProvider.SerialKey.HasValue ? "<set>" : null);
            LogSessions.Main.LogString("Environment.MachineName", Environment.MachineName);

            Workflow.RegisterInstance(encryptedMessageSender);
			Workflow.RegisterInstance<IEncryptedMessageSender>(encryptedMessageSender);
		}
	}
}
