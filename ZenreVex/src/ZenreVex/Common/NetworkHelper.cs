/*
 * Sends a request, and on any failure tells the user there is no server connection and shuts the
 * application down.
 */
using System;
using System.Threading.Tasks;
using ClientServerCommon;

namespace ZenreVex.Common
{
    public class NetworkHelper
    {
        public static async Task<TAnswer> RequestOrShutdown<TAnswer>(IRequestClientPacket<TAnswer> packet, EncryptedMessageSender messageSender) where TAnswer : ServerAnswerPacket
        {
            try
            {
                return await messageSender.RequestAsync(packet);
            }
            catch (Exception)
            {
                // Wait blocks until the message has been dismissed and shutdown has run, so both
                // happen before the exception is rethrown.
                DispatcherHelper.InvokeIfNotSTA(() =>
                {
                    System.Windows.MessageBox.Show("No connection to server");
                    ApplicationHelper.ShutDown();
                }).Wait();

                throw;
            }
        }
    }
}
