using System;
using System.Linq;

namespace Common
{
    /// <summary>
    /// Conditions the program was started in, read from its command line
    /// </summary>
    public static class AppConditions
    {
        /// <summary>
        /// Started with "-leaktest": the editor repeats its last undone step on each key, so that a long run shows what it leaks
        /// </summary>
        public static bool IsLeakTestMode { get; } = Environment.GetCommandLineArgs().Skip(1)
            .Any(_ => string.Equals(_.TrimStart('-', '/'), "leaktest", StringComparison.OrdinalIgnoreCase));
    }
}
