using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Common
{
    /// <summary>
    /// Reading a number out of a short text, such as an attribute of an XML hand history,
    /// the way StringReader reads a stroke ("€1,234.50", "0,02", "1500"); 0 when it holds no number.
    /// </summary>
    public static class StringReadExtensions
    {
        /// <summary>
        /// Each call builds its own StringReader over text, so calls share no position.
        /// </summary>
        public static double ReadDouble(this string text, int startIndex = 0)
        {
            return new StringReader(text).Skip(startIndex).ReadDouble();
        }

        /// <summary>The number after the first occurrence of marker.</summary>
        public static double ReadDouble(this string text, string marker)
        {
            return new StringReader(text).SkipAfter(marker).ReadDouble();
        }
    }
}
