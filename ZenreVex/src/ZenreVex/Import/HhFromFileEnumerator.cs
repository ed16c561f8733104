/*
 * Splits a hand-history text file into hands, each a run of non-blank lines ended by a blank line.
 * MoveNext pulls lines from a shared line enumerator and builds the hand text and its list of
 * lines side by side. It exposes them through Current and CurrentHhStrokes, and
 * ToHhStrokesEnumeration pairs the two into HhStrokes objects. UnnecessaryStrokesHelper decides
 * which header lines are skipped before a hand begins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Common;

namespace ZenreVex.Import
{
    public partial class HhFromFileEnumerator : IEnumerator<StringBuilder>
    {
        private readonly string filePath;
        private IEnumerator<string> linesEnumerator;
        public StringBuilder _current;

        /// <summary>
        /// Lines of the hand last returned by MoveNext; each call creates a new list, so HhStrokes
        /// objects already yielded keep their own lines.
        /// </summary>
        public List<string> CurrentHhStrokes;

        public void Dispose()
        {
            linesEnumerator?.Dispose();
        }

        public bool MoveNext()
        {
            if (true)
            {
                StringBuilder hhBuilder;
                CurrentHhStrokes = new List<string>();
                hhBuilder = new StringBuilder();
                var hhStarted = false;
                if (linesEnumerator != null)
                    while (linesEnumerator.MoveNext())
                    {
                        if (!string.IsNullOrWhiteSpace(linesEnumerator.Current))
                        {
                            // Header lines such as "Game #..." are dropped only while no line of
                            // the current hand has been taken yet.
                            if (!hhStarted && UnnecessaryStrokesHelper.IsStrokeUnnecessary(linesEnumerator.Current))
                                continue;
                            hhStarted = true;
                            var stroke = linesEnumerator.Current.Trim().RemoveBOM();
                            // Lines are joined with "\n" and no trailing separator, e.g. "a" then
                            // "b" gives "a\nb".
                            if (CurrentHhStrokes.Count > 0)
                                hhBuilder.Append("\n");
                            hhBuilder.Append(stroke);
                            CurrentHhStrokes.Add(stroke);
                        }
                        else
                        {
                            // A blank line closes a block. Extra blank lines are ignored, a block
                            // of five or more lines is returned, and a shorter block is discarded
                            // while reading goes on; e.g. a 3-line block is dropped and a 6-line
                            // block is kept.
                            if (CurrentHhStrokes.Count <= 0) continue;
                            if (CurrentHhStrokes.Count >= 5)
                                break;
                            CurrentHhStrokes.Clear();
                            hhBuilder.Clear();
                        }
                    }
                // At end of input the last block is returned whatever its size, because the
                // five-line check runs only on a blank line. If nothing was collected, enumeration
                // is over.
                if (CurrentHhStrokes.Count <= 0)
                {
                    _current = null;
                    return false;
                }
                _current = hhBuilder;
            }


            return true;
        }

        public void Reset()
        {
            linesEnumerator.Dispose();
            // Reopens the file so the next MoveNext starts again from its first line.
            linesEnumerator = FileHelper.GetLinesEnumeratorShared(filePath);
        }
        public StringBuilder Current => _current;

        object System.Collections.IEnumerator.Current => Current;

        public IEnumerable<HhStrokes> ToHhStrokesEnumeration()
        {
            // Continues from wherever the enumerator currently stands, not from the start of the
            // file.
            for (; MoveNext();)
            {
                if (Current != null)
                {
                    yield return new HhStrokes()
                    {
                        Hh = Current,
                        Strokes = CurrentHhStrokes
                    };
                }
            }
        }
    }

    public class HhStrokes
    {
        public StringBuilder Hh;
        public List<string> Strokes;
    }

    public static class UnnecessaryStrokesHelper
    {
        /// <summary>
        /// Matches header lines by prefix only, so leading whitespace prevents a match.
        /// </summary>
        public static bool IsStrokeUnnecessary(string str)
          => str.StartsWith("Game #")
          || str.StartsWith("#Game")
          || str.StartsWith("File:")
          || str.StartsWith("*******");

        /// <summary>
        /// Changes the given list in place and returns that same list; an empty list throws
        /// ArgumentOutOfRangeException at strokes[0].
        /// </summary>
        public static List<string> RemoveFirstIfUnnecessary(List<string> strokes)
        {
            if (IsStrokeUnnecessary(strokes[0]))
                strokes.RemoveAt(0);
            return strokes;
        }

        /// <summary>
        /// Tests only the start of the whole text, so a header is removed only when it is the first
        /// line.
        /// </summary>
        public static string RemoveFirstIfUnnecessary(string hh)
        {
            if (!IsStrokeUnnecessary(hh))
                return hh;
            return hh.RemoveFirstStroke();
        }
    }
}
