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
    }
}
