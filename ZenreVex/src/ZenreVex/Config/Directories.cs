/*
 * Static folder layout, rooted at the process's working directory when the type is first used.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZenreVex.Config
{
    public class Directories
    {
        public static string Root;

        /// <summary>
        /// Built on every read, so changing Root moves Config and Images: a Root of R gives
        /// R\Config and R\Config\Images.
        /// </summary>
        public static string Config
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Root + "\\Config"; }
        }

        public static string Images
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Config + "\\Images"; }
        }

        static Directories()
        {
            Root = Environment.CurrentDirectory;
        }
    }
}
