using System.IO;

namespace ZenreVex.Model.Helpers
{
    public static class PathHelper
    {
        /// <summary>The process's current directory (without a closing separator).</summary>
        public static string GetCurrentDirectory()
        {
            // Both separator kinds are trimmed, e.g. "D:\App\" becomes "D:\App", so callers append
            // a separator themselves.
            return Directory.GetCurrentDirectory().TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }
    }
}
