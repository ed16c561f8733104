using System.IO;
using System.Net.Sockets;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// Sends packets to the server over TCP, a connection for each packet. A packet travels as a protobuf message
    /// with a length prefix whose field number is the packet's type id (TypeIdHelper). A request reads the server's
    /// answer; a posted packet is confirmed by the server closing the connection without one.
    /// </summary>
    public class MessageSenderClient
    {
        private readonly string host;
        private readonly int port;
        /// <summary>
        /// Both the send and the receive timeout of each connection. It bounds each blocking step,
        /// not the whole exchange.
        /// </summary>
        private readonly int waitWhilePacketIsConfirmedMilliseconds;

        /// <param name="waitWhilePacketIsConfirmedMilliseconds">how long to wait for the server's answer or confirmation; 0 waits without end</param>
        public MessageSenderClient(string host, int port, int waitWhilePacketIsConfirmedMilliseconds)
        {
            this.host = host;
            this.port = port;
            this.waitWhilePacketIsConfirmedMilliseconds = waitWhilePacketIsConfirmedMilliseconds;
        }

        public object Request(object packet)
        {
            using (TcpClient tcp = Connect())
            using (NetworkStream stream = tcp.GetStream())
            {
                WritePacket(stream, packet);
                // Null means the server closed before sending any packet, which a request takes as
                // failure.
                return ReadPacket(stream) ?? throw new IOException("The server closed the connection without an answer");
            }
        }

        public TAnswer Request<TAnswer>(object packet)
        {
            // Throws InvalidCastException when the server answers with another packet type.
            return (TAnswer)Request(packet);
        }

        public void Post(object packet)
        {
            using (TcpClient tcp = Connect())
            using (NetworkStream stream = tcp.GetStream())
            {
                WritePacket(stream, packet);
                // Closing our send side tells the server the packet is complete. The read below
                // then waits for the server to close in turn.
                tcp.Client.Shutdown(SocketShutdown.Send);
                // Zero bytes means the server closed, which confirms the packet. A timeout throws
                // instead.
                if (stream.Read(new byte[1], 0, 1) != 0)
                    throw new IOException("The server answered a posted packet");
            }
        }

        public static void WritePacket(Stream stream, object packet)
        {
            // The field number is the type id, so ReadPacket maps it back through GetTypeById.
            // Both sides need the same ids.
            Serializer.NonGeneric.SerializeWithLengthPrefix(stream, packet, PrefixStyle.Base128, TypeIdHelper.GetTypeId(packet));
            stream.Flush();
        }

        /// <summary>The next packet of the stream, or null when the stream ends.</summary>
        public static object ReadPacket(Stream stream)
        {
            // Returns false at the end of the stream, which gives null.
            return Serializer.NonGeneric.TryDeserializeWithLengthPrefix(stream, PrefixStyle.Base128, TypeIdHelper.GetTypeById, out object packet) ? packet : null;
        }

        private TcpClient Connect()
        {
            var tcp = new TcpClient
            {
                ReceiveTimeout = waitWhilePacketIsConfirmedMilliseconds,
                SendTimeout = waitWhilePacketIsConfirmedMilliseconds
            };
            try
            {
                tcp.Connect(host, port);
                return tcp;
            }
            catch
            {
                // A socket that failed to connect is closed here, before the exception goes on.
                tcp.Close();
                throw;
            }
        }
    }
}
