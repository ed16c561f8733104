/*
 * Recognises hand-history files by a .txt or .xml ending; the check is case-sensitive, so .TXT is
 * refused.
 */
namespace ZenreVex.ParseAndProcess
{
    public class HhFileFormatHelper
    {
        public static readonly string SupportedFormatsString = "*.txt, *.xml";

        public static bool HasSupportedHhFileFormat(string filePath)
        {
            return filePath.EndsWith(".txt") || filePath.EndsWith(".xml");
        }
    }
}
