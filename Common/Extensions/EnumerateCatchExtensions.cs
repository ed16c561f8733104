using System;
using System.Collections.Generic;
using Gurock.SmartInspect;

namespace Common
{
    public static class EnumerateCatchExtensions
    {
        /// <summary>
        /// The items of a lazy sequence until it ends or fails: a failure of the sequence is logged and ends it,
        /// so that what was found before it is kept.
        /// </summary>
        public static IEnumerable<T> EnumerateCatch<T>(this IEnumerable<T> source, SessionAdvanced log)
        {
            using (var enumerator = source.GetEnumerator())
            {
                while (true)
                {
                    T current;
                    try
                    {
                        if (!enumerator.MoveNext())
                            yield break;
                        current = enumerator.Current;
                    }
                    catch (Exception exception)
                    {
                        log?.LogException("in EnumerateCatch", exception, Level.Error);
                        yield break;
                    }

                    yield return current;
                }
            }
        }
    }
}
