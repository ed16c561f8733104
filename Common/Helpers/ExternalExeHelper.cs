using System.Diagnostics;
using System.IO;

namespace Common
{
    /// <summary>Starts the programs shipped beside the product (installers and tools) without waiting for them.</summary>
    public static class ExternalExeHelper
    {
        /// <summary>Starts the program with the arguments given, in the folder given (its own folder when null); the
        /// shell starts it, so that an installer that asks for elevation gets it.</summary>
        public static Process StartProcess(string path, string arguments, string workingDirectory)
        {
            return Process.Start(new ProcessStartInfo(path, arguments ?? "")
            {
                UseShellExecute = true,
                WorkingDirectory = workingDirectory ?? Path.GetDirectoryName(path) ?? ""
            });
        }
    }
}
