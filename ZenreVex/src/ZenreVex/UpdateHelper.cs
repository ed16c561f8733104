/*
 * Downloads the latest update archive over a raw TCP connection, then hands off to an external
 * installer. DownloadUpdateAsync sends a length-prefixed request carrying the encrypted sender's
 * header and reads a length prefix giving the archive size. It then streams exactly that many
 * bytes into update.zip, reporting progress to the observer. DownloadAndUpdate wraps it: after a
 * full download it creates a marker file, starts the installer and shuts the application down. Any
 * exception is shown in an OK dialog instead.
 */
#region using

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using ClientServerCommon;
using Common;
using Gurock.SmartInspect;
using Common;
using ZenreVex.Common;

#endregion

namespace ZenreVex
{
    public class UpdateHelper
    {
        public static async Task DownloadUpdateAsync(IDownloadProgressObserver observer)
        {
            observer.OnDownloadStarted();

            using (TcpClient client = new TcpClient(ServersProvider.ServerInfo.ServerIp, ServersProvider.ServerInfo.FileRequestPort))
            using (NetworkStream stream = client.GetStream())
            {
                var lastUpdateFileRequest = new LastUpdateFileRequest { Header = Workflow.Get<EncryptedMessageSender>().Header };

                byte[] bytes = ProtoHelper.SerializeWithLengthPrefix(lastUpdateFileRequest, TypeIdHelper.GetTypeId(lastUpdateFileRequest));
                await Task.Factory.StartNew(() => stream.WriteWithLengthPrefix(bytes));

                int length = await Task.Factory.StartNew(() => stream.ReadLengthPrefix());
                observer.OnDownloadSizeKnown(length);

                byte[] buffer = new byte[1024];
                int count;
                int bytesReceived = 0;

                using (FileStream fileStream = File.Create("update.zip"))
                {
                    while (bytesReceived < length)
                    {
                        // Caps each read at the bytes still owed, so with length 2500 the reads
                        // ask for at most 1024, 1024, then 452, never consuming past the announced
                        // size.
                        count = await stream.ReadAsync(buffer, 0, Math.Min(length - bytesReceived, buffer.Length));

                        // A zero count means the peer closed early; without this check the loop
                        // would spin forever and leave a truncated archive.
                        if (count <= 0)
                            throw new IOException("Connection closed before the update was fully received.");

                        fileStream.Write(buffer, 0, count);
                        bytesReceived += count;
                        observer.OnBytesReceived(count);
                    }
                }

                observer.OnDownloadCompleted();
            }
        }

        public static async Task DownloadAndUpdate(IDownloadProgressObserver observer)
        {
            try
            {
                await DownloadUpdateAsync(observer);
                FileHelper.CreateIfNotExists("updaterequested");
                Process.Start("installupdate.exe");
                ApplicationHelper.ShutDown();
            }
            catch (AggregateException e)
            {
                if (e.InnerExceptions.Count > 0)
                    Workflow.Get<IMessageDialogService>().ShowOkDialog(e.InnerExceptions[0].ToString());
            }
            catch (Exception e)
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog(e.ToString());
            }
        }
    }
}
