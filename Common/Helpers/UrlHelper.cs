using System;
using System.ComponentModel;
using System.Diagnostics;
using Gurock.SmartInspect;

namespace Common.Helpers
{
    public static class UrlHelper
    {
        /// <summary>Opens the address in the default browser; a failure is logged (to the session given, else the main log).</summary>
        public static void OpenUrl(string url, Session log = null)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex) when (ex is Win32Exception || ex is InvalidOperationException || ex is ArgumentException)
            {
                (log ?? Logger.Main).LogException("Can't open " + url, ex);
            }
        }
    }
}
