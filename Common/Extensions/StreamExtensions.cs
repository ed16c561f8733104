using System;
using System.IO;

namespace Common
{
    public static class StreamExtensions
    {
        /// <summary>The stream's bytes from its position on, read chunkSize at a time, at most maxBytes.</summary>
        public static byte[] ReadBytesByChunks(this Stream stream, int chunkSize, int maxBytes)
        {
            using (var result = new MemoryStream())
            {
                var buffer = new byte[chunkSize];
                int read;
                while (result.Length < maxBytes &&
                       (read = stream.Read(buffer, 0, (int)Math.Min(chunkSize, maxBytes - result.Length))) > 0)
                    result.Write(buffer, 0, read);
                return result.ToArray();
            }
        }

        /// <summary>Writes the bytes after their count, a 4-byte little-endian int (ReadLengthPrefix reads it back).</summary>
        public static void WriteWithLengthPrefix(this Stream stream, byte[] bytes)
        {
            stream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        /// <summary>Reads the 4-byte little-endian count that WriteWithLengthPrefix writes before its bytes.</summary>
        public static int ReadLengthPrefix(this Stream stream)
        {
            var prefix = new byte[4];
            var read = 0;
            while (read < prefix.Length)
            {
                var count = stream.Read(prefix, read, prefix.Length - read);
                if (count <= 0)
                    throw new EndOfStreamException("The stream ended before its length prefix");
                read += count;
            }
            return BitConverter.ToInt32(prefix, 0);
        }

        /// <summary>Reads a 4-byte little-endian int (as BitConverter writes it).</summary>
        public static int ReadInt(this Stream stream)
        {
            return BitConverter.ToInt32(stream.ReadExactly(4), 0);
        }

        /// <summary>Reads a 2-byte little-endian ushort (as BitConverter writes it).</summary>
        public static ushort ReadUshort(this Stream stream)
        {
            return BitConverter.ToUInt16(stream.ReadExactly(2), 0);
        }

        private static byte[] ReadExactly(this Stream stream, int count)
        {
            var bytes = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(bytes, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return bytes;
        }
    }
}
