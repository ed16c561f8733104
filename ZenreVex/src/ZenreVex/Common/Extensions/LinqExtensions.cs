using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common.Extensions
{
    public static class LinqExtensions
    {
        /// <summary>
        /// Фильтрует массив строк, возвращая только те, что имеют расширение .txt или .xml
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<string> WithHandHistoryFilesExtensions(this IEnumerable<string> files)
        {
            // EndsWith(string) here is case-sensitive and culture-sensitive, so ".TXT" is not
            // matched. A null entry throws when the sequence is enumerated.
            return files.Where(x => x.EndsWith(".txt") || x.EndsWith(".xml"));
        }
    }
}
