using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace Common.Helpers
{
    public static class ClipboardHelper
    {
        /// <summary>Puts the text on the clipboard, trying again a few times while another program holds it;
        /// false when it stays busy.</summary>
        public static bool Copy(string text)
        {
            for (var attempt = 0; attempt < 10; attempt++)
            {
                try
                {
                    Clipboard.SetDataObject(text ?? string.Empty, true);
                    return true;
                }
                catch (COMException)
                {
                    Thread.Sleep(50);
                }
            }
            return false;
        }
    }
}
