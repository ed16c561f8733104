/*
 * Moves a cursor, Index, over one fixed string, Stroke, and reads from it: lookahead properties,
 * skips, and readers for numbers, words, dates, cards, currency symbols and player nicknames. Most
 * methods return the same instance so calls can be chained, and each call starts where the
 * previous one left the cursor, so the order of calls follows the layout of the text being parsed.
 * The On and Contains helpers jump past a match, run a callback, then put the cursor back, so they
 * look ahead without consuming anything. The Read... helpers near the end store what they read
 * into the shared HandParseResult, the only output state besides Index. Character accessors do no
 * bounds checks, so callers test the matching Has... property first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using Common;

using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Parsers
{
    public partial class StringReader
    {
        /// <summary>
        /// The text being read. It is readonly, so it is fixed once the instance is constructed,
        /// and only Index changes while parsing.
        /// </summary>
        public readonly string Stroke;
        /// <summary>
        /// Public, freely settable cursor into Stroke. Positions 0 through Stroke.Length are
        /// meaningful, and Stroke.Length means everything is consumed, which the Has... properties
        /// report as no current character.
        /// </summary>
        public int Index;
        /// <summary>
        /// Sink for the Read... helpers near the end of the class. The reference is readonly, but
        /// its members are filled in as parsing proceeds.
        /// </summary>
        public readonly HandParseResult HandParseResult;

        /// <summary>
        /// Returns the character at the cursor with no range check, so reading it when HasCurrent
        /// is false throws IndexOutOfRangeException.
        /// </summary>
        public char Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Stroke[Index]; }
        }
        public bool HasCurrent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Stroke.Length > Index; }
        }

        /// <summary>
        /// These lookahead accessors read one, two and three characters past the cursor. Each is
        /// valid only after the matching HasNext, HasNextNext or HasNextNextNext check, as
        /// ReadLongFromCurrent does.
        /// </summary>
        public char NextChar
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Stroke[Index + 1]; }
        }
        public bool HasNext
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Stroke.Length > Index + 1; }
        }

        public bool HasNextNext
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Stroke.Length > Index + 2; }
        }
        public char NextNext
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Stroke[Index + 2]; }
        }
        public bool HasNextNextNext
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Stroke.Length > Index + 3; }
        }

        public char NextNextNext
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Stroke[Index + 3]; }
        }

        public bool HasPrevious
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Index > 0; }
        }
        /// <summary>
        /// Valid only when HasPrevious is true, that is when Index is at least 1.
        /// </summary>
        public char Previous
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Stroke[Index - 1]; }
        }

        /// <summary>
        /// Searches for c from the cursor inclusive. If found, it puts the cursor just after c,
        /// runs action, then restores the old cursor, so whatever action reads is not consumed.
        /// Example: Stroke "ab:cd" with Index 0 runs action with Index 3 and returns with Index 0.
        /// Without a match the action is skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader On(char c, Action<StringReader> action)
        {
            int index = Stroke.IndexOf(c, Index);

            if (index != -1)
            {
                int lastIndex = Index;
                Index = index + 1;

                action.Invoke(this);

                Index = lastIndex;
            }

            return this;
        }

        /// <summary>
        /// Uses the same jump, run and restore pattern as On with an ordinal substring match, but
        /// returns whether the substring was found so callers can branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Contains(string substring, Action<StringReader> action)
        {
            int index = Stroke.IndexOf(substring, Index, StringComparison.Ordinal);

            if (index != -1)
            {
                int lastIndex = Index;
                Index = index + substring.Length;

                action.Invoke(this);

                Index = lastIndex;
                return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader On(string substring, Action<StringReader> action)
        {
            int index = Stroke.IndexOf(substring, Index, StringComparison.Ordinal);

            if (index != -1)
            {
                int lastIndex = Index;
                Index = index + substring.Length;

                action.Invoke(this);

                Index = lastIndex;
            }

            return this;
        }

        /// <summary>
        /// Limits the search to maxLength characters starting at the cursor. Index plus maxLength
        /// must not exceed Stroke.Length, or String.IndexOf throws ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader On(string substring, Action<StringReader> action, int maxLength)
        {
            int index = Stroke.IndexOf(substring, Index, maxLength, StringComparison.Ordinal);

            if (index != -1)
            {
                int lastIndex = Index;
                Index = index + substring.Length;

                action.Invoke(this);

                Index = lastIndex;
            }

            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReturnOnStart()
        {
            Index = 0;
            return this;
        }

        /// <summary>
        /// Skip, SkipTo and MoveBack move the cursor with no range checks. A position past the end
        /// only makes HasCurrent false, but a negative Index makes HasCurrent true while Current
        /// throws, so callers keep the result within 0 to Stroke.Length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader Skip(int count)
        {
            Index += count;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader SkipTo(int index)
        {
            Index = index;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader SkipToEnd()
        {
            Index = Stroke.Length;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader MoveBack(int count)
        {
            Index -= count;
            return this;
        }

        /// <summary>
        /// Searches backwards from the cursor inclusive and leaves the cursor just after the
        /// nearest c, or at 0 when there is none. At Index 0 nothing happens. Example: "ab cd" with
        /// Index 4 and c ' ' finds position 2 and sets Index to 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader MoveBackUntil(char c)
        {
            if (Index > 0)
            {
                int index = Stroke.LastIndexOf(c, Index);
                Index = index == -1 ? 0 : index + 1;
            }

            return this;
        }

        /// <summary>
        /// Consumes everything up to and including the next c. When c is absent the cursor moves to
        /// the end instead of staying put, so later reads see no current character. If the cursor
        /// is already at the end, it is left alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader SkipAfter(char c)
        {
            if (HasCurrent)
            {
                int index = Stroke.IndexOf(c, Index);
                Index = index == -1 ? Stroke.Length : index + 1;
            }

            return this;
        }

        /// <summary>
        /// String version of SkipAfter, using an ordinal match and the same move-to-end rule when
        /// nothing is found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader SkipAfter(string s)
        {
            if (HasCurrent)
            {
                int index = Stroke.IndexOf(s, Index, StringComparison.Ordinal);
                if (index != -1)
                    Index = index + s.Length;
                else
                    Index = Stroke.Length;
            }
            return this;
        }

        /// <summary>
        /// Stops on the first character that IsDigit accepts, leaving it unconsumed, or at
        /// Stroke.Length when none remains. ReadNext returning false on reaching the end is what
        /// ends the loop there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader SkipUntilDigit()
        {
            while (HasCurrent)
            {
                if (Current.IsDigit()) break;
                if (!ReadNext()) break;
            }

            return this;
        }

        /// <summary>
        /// Same scan as SkipUntilDigit, but it stops at a character that IsNonZeroDigit accepts, so
        /// zeros are passed over along with non-digits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader SkipUntiNonZeroDigit()
        {
            while (HasCurrent && Current.IsNonZeroDigit() == false && ReadNext())
            {
            }

            return this;
        }

        /// <summary>
        /// Only the plain space character counts; a tab or any other whitespace stops the skip.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader SkipSpaces()
        {
            while (HasCurrent)
            {
                if (Current != ' ') break;
                if (!ReadNext()) break;
            }

            return this;
        }

        /// <summary>
        /// The callback overloads of ReadInt and ReadLong unwrap with .Value, so when no digit
        /// remains the nullable is null and InvalidOperationException is thrown before onReaded
        /// runs. The out and nullable-returning overloads hand back null instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadInt(Action<int> onReaded)
        {
            onReaded.Invoke(ReadInt().Value);
            return this;
        }

        /// <summary>
        /// Ignores possible zeros.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadLong(Action<long> onReaded)
        {
            onReaded.Invoke(ReadLong().Value);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadInt(out int? res)
        {
            res = ReadInt();
            return this;
        }

        /// <summary>
        /// Skips any non-digit prefix first, so reading "Seat 3" from its start yields 3 with the
        /// cursor just past the 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int? ReadInt()
        {
            return SkipUntilDigit().ReadIntFromCurrent();
        }

        /// <summary>
        /// Ignores possible zeros.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long? ReadLong()
        {
            return SkipUntilDigit().ReadLongFromCurrent();
        }

        /// <summary>
        /// Parses as a long through ReadLongFromCurrent and narrows the result with an explicit
        /// cast. A null result, when the cursor is not on a digit, passes through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int? ReadIntFromCurrent(bool skipZeros = true)
        {
            long? res = ReadLongFromCurrent(skipZeros);

            return res == null ? null : (int)res.Value;
        }

        /// <summary>
        /// Accumulates digits from the cursor and stops at the first character that is not a digit,
        /// point or comma, leaving the cursor on it. Returns null when the first character already
        /// stops the loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long? ReadLongFromCurrent(bool skipZeros = true)
        {
            long? res = null;

            while (HasCurrent && Current.IsDigitPointOrComma())
            {
                // A point or comma counts as a group separator only when the next three characters
                // are all digits; in that case it is skipped, otherwise the loop stops on it.
                // Example: "1,234.5" reads 1234 and leaves the cursor on the point, and "1.234"
                // likewise reads 1234.
                if (Current == ',' || Current == '.')
                {
                    if (!HasNext || !NextChar.IsDigit() || !HasNextNext || !NextNext.IsDigit() ||
                        !HasNextNextNext || !NextNextNext.IsDigit())
                        break;

                    ReadNext();
                }

                // Builds the total as res*10 plus the digit value from char.GetNumericValue.
                // Example: "42" gives 4, then 40+2.
                res = (res ?? 0) * 10 + (long)char.GetNumericValue(Current);
                ReadNext();

                // With skipZeros true, a zero followed by another digit keeps the loop going, so
                // "007" yields 7. With skipZeros false, the first 0 returns 0 right after that
                // single character is consumed, which ReadDoubleFromCurrent uses to spot a zero
                // after the point. A lone 0, or a 0 at the end, returns 0 either way.
                if (res == 0 && (!skipZeros || !HasCurrent || !Current.IsDigit()))
                {
                    return 0;
                }
            }

            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadUntil(char endChar, out string res)
        {
            res = ReadUntil(endChar);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadUntil(char endChar, Action<string> onReaded)
        {
            onReaded.Invoke(ReadUntil(endChar));
            return this;
        }

        /// <summary>
        /// Reads string until this or break char.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadUntil(string stroke)
        {
            // Reads until an ordinal occurrence of stroke starts at the cursor, using the
            // predicate overload, so that overload's null rules apply.
            return ReadUntil(x => x.Next(stroke));
        }

        /// <summary>
        /// Reads string until this or break char.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadUntil(char endChar)
        {
            // Returns null without moving when already at the end or already on endChar. When
            // endChar is missing, the cursor jumps to the end and null is returned, dropping the
            // rest of the text. Otherwise it returns the text before endChar and leaves the cursor
            // on endChar, not after it: "Ante: 5" read to ':' gives "Ante".
            if (!HasCurrent || Current == endChar)
            {
                return null;
            }

            int index = Stroke.IndexOf(endChar, Index);
            if (index == -1)
            {
                Index = Stroke.Length;
                return null;
            }

            string result = Stroke.Substring(Index, index - Index);
            Index += result.Length;

            return result;
        }

        /// <summary>
        /// Returns the text up to the next space, or to the end, and leaves the cursor on that
        /// space. Returns null at the end or when already on a space, so callers SkipSpaces between
        /// words.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadWord()
        {
            if (!HasCurrent)
                return null;

            if (Current == ' ')
                return null;

            int index = Stroke.IndexOf(' ', Index);
            string result = Stroke.Substring(Index, index != -1 ? index - Index : Stroke.Length - Index);
            Index += result.Length;

            return result;
        }

        /// <summary>
        /// Returns the rest of the text without moving the cursor; at Stroke.Length this is the
        /// empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadToEnd()
        {
            return Stroke.Substring(Index, Stroke.Length - Index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadUntil(Func<StringReader, bool> toBreak, Action<string> onReaded)
        {
            onReaded.Invoke(ReadUntil(toBreak));
            return this;
        }

        /// <summary>
        /// Appends characters until toBreak holds at the cursor and leaves the cursor on that
        /// position. Returns null without moving when at the end or when toBreak holds at once. If
        /// the end comes first, it returns null with the cursor at Stroke.Length, even though
        /// characters were collected, because ReadNext reports false on reaching the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadUntil(Func<StringReader, bool> toBreak)
        {
            if (!HasCurrent || toBreak(this) == true) return null;

            StringBuilder result = new StringBuilder();

            do
            {
                result.Append(Current);
                if (!ReadNext()) return null;

            } while (toBreak(this) == false);

            return result.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadUntil(int index, Action<string> onReaded)
        {
            onReaded.Invoke(ReadUntil(index));
            return this;
        }

        /// <summary>
        /// Reads from the cursor up to, but not including, the absolute position index, and moves
        /// the cursor there. Returns null when index is not ahead of the cursor or fewer than two
        /// characters remain; index must not exceed Stroke.Length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadUntil(int index)
        {
            if (!HasNext || index <= Index)
                return null;
            string result = Stroke.Substring(Index, index - Index);
            Index = index;

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadDouble(Action<double> onReaded)
        {
            onReaded.Invoke(ReadDouble());
            return this;
        }

        /// <summary>
        /// Skips to the first digit and parses from there; with no digit left,
        /// ReadDoubleFromCurrent sees no current character and returns 0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double ReadDouble()
        {
            return SkipUntilDigit().ReadDoubleFromCurrent();
        }

        /// <summary>
        /// When skipOne is set, it steps over exactly one character first, without checking what
        /// that character is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double ReadDoubleFromCurrent(bool skipOne)
        {
            if (skipOne) Index++;
            return ReadDoubleFromCurrent();
        }

        /// <summary>
        /// Reads the whole part with ReadIntFromCurrent, so the cursor must be on a digit or at the
        /// end; any other character makes intRes null and .Value throws. The group separator rule
        /// of ReadLongFromCurrent applies to the whole part.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double ReadDoubleFromCurrent()
        {
            double res = 0;

            double numAfterPoint = 0;
            int digitsAfter = 0;

            if (!HasCurrent) return 0.0;
            int? intRes = ReadIntFromCurrent(true);
            res = intRes.Value;

            digitsAfter = 0;

            // A point or comma followed by a digit starts a fraction, which is read as an integer
            // and divided by ten to the power of its digit count. Example: "12.50" reads 12, then
            // 50; floor(log10 50)+1 is 2, giving 12 + 50/100 = 12.5.
            if (HasCurrent && Current.IsPointOrComma() && HasNext)
                if (NextChar.IsDigit())
                {
                    intRes = Skip(1).ReadIntFromCurrent(false);
                    numAfterPoint = intRes.Value;

                    // A leading 0 in the fraction returns 0 after one character; it is counted in
                    // digitsAfter and the rest is read again. Example: "1.05" reads 5 with one
                    // extra place, giving 1 + 5/100 = 1.05.
                    if (numAfterPoint == 0)
                    {
                        digitsAfter++;

                        intRes = ReadIntFromCurrent(false);
                        numAfterPoint = intRes ?? 0;
                    }

                    // If the fraction is still 0 here, only the whole part is returned.
                    if (numAfterPoint != 0)
                        return res + numAfterPoint / Math.Pow(10, Math.Floor(Math.Log10(numAfterPoint) + 1 + digitsAfter));
                }

            return res;
        }

        /// <summary>
        /// The ContainsNext overloads search from the cursor without moving it. This count overload
        /// requires Index plus maxCharsToCheck to stay within Stroke.Length, or IndexOf throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ContainsNext(string s, int maxCharsToCheck)
        {
            return Stroke.IndexOf(s, Index, maxCharsToCheck, StringComparison.Ordinal) != -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ContainsNext(string s)
        {
            return Stroke.IndexOf(s, Index, StringComparison.Ordinal) != -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ContainsNext(char c)
        {
            return Stroke.IndexOf(c, Index) != -1;
        }

        /// <summary>
        /// Tests ordinally, character by character, whether s starts at the cursor, without moving
        /// it. Returns false when s would run past the end and true for an empty s.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Next(string s)
        {
            if (s.Length + Index > Stroke.Length)
                return false;

            for (int i = 0; i < s.Length; i++)
            {
                if (Stroke[Index + i] != s[i])
                    return false;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Next(char c)
        {
            return HasCurrent && Current == c;
        }

        /// <summary>
        /// Takes up to count characters, fewer near the end, and advances by the number taken.
        /// Returns null only when nothing remains.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadNext(int count)
        {
            if (HasCurrent == false)
                return null;

            string res = Stroke.Substring(Index, Math.Min(Stroke.Length - Index, count));

            Index += res.Length;

            return res;
        }

        /// <summary>
        /// Jump on the next element (skips index++).
        /// Returns "false" if HasCurrent == false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ReadNext()
        {
            if (Stroke.Length > Index)
            {
                Index++;
                if (Stroke.Length == Index)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadDateTime(string format, Action<DateTime?> onReaded)
        {
            onReaded.Invoke(ReadDateTime(format));
            return this;
        }

        /// <summary>
        /// Short formats of 19 characters or fewer, including the default, take the text up to the
        /// first ':' plus the next six characters, which for the default is ":mm:ss". Longer
        /// formats take exactly format.Length characters. Parsing is exact, using the invariant
        /// culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime? ReadDateTime(string format = "yyyy/MM/dd H:mm:ss")
        {
            DateTime res;
            // If there is no ':', ReadUntil moves to the end and returns null, which concatenates
            // as empty.
            string strToParse = format.Length <= 19 ?
                SkipSpaces().ReadUntil(':') + ReadNext(6) :
                SkipSpaces().ReadNext(format.Length);

            if (DateTime.TryParseExact(strToParse, format, CultureInfo.InvariantCulture, DateTimeStyles.None,
                out res))
            {
                return res;
            }

            // On failure, one more character is appended and the parse is retried. This consumes
            // that character, and neither failed attempt restores the cursor.
            if (DateTime.TryParseExact(strToParse + ReadNext(1), format, CultureInfo.InvariantCulture,
                DateTimeStyles.None, out res))
            {
                return res;
            }

            return null;
        }

        /// <summary>
        /// Tries each format from the same start position, and the first that parses wins. If all
        /// fail, the cursor is left wherever the last attempt stopped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime? ReadDateTime(params string[] formats)
        {
            int lastIndex = Index;

            foreach (string format in formats)
            {
                SkipTo(lastIndex);

                DateTime? res = ReadDateTime(format);
                if (res != null) return res;
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerParsedData ReadPlayer(StrokesReader strokesReader)
        {
            return ReadPlayer(strokesReader.PlayersSorted);
        }

        /// <summary>
        /// Returns the first player, in list order, whose nickname starts at the cursor, and steps
        /// over that nickname. When one nickname is a prefix of another, list order decides which
        /// one matches. Returns null without moving when none matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerParsedData ReadPlayer(List<PlayerParsedData> playersSorted)
        {
            foreach (PlayerParsedData player in playersSorted)
            {
                if (Next(player.Nickname))
                {
                    Skip(player.Nickname.Length);
                    return player;
                }
            }

            return null;
        }

        /// <summary>
        /// Parses the two characters at the cursor with Card.TryParse and steps over both on
        /// success. With fewer than two characters left, or on failure, it returns null without
        /// moving.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Card ReadCard()
        {
            Card res;

            if (HasCurrent)
            {
                if (HasNext && Card.TryParse(Current, NextChar, out res))
                {
                    Index += 2;
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Accepts a ten written as "10" plus a suit: on '1' the rank is passed as 'T', the suit
        /// comes from the third character, and three characters are consumed. There are no range
        /// checks, so enough characters must lie ahead of the cursor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Card ReadCardTenAsDigit()
        {
            Card res;

            if (Current == '1')
            {
                if (Card.TryParse('T', NextNext, out res))
                {
                    Index += 3;
                    return res;
                }

                return null;
            }

            if (Card.TryParse(Current, NextChar, out res))
            {
                Index += 2;
                return res;
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadGameNumber()
        {
            // Throws InvalidOperationException through .Value when no digit remains, whereas
            // ReadButtonSeatNumber, ReadTableSize and ReadTableNumber store null.
            HandParseResult.GameNumber = ReadLong().Value;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadDatePlayed(string format = "yyyy/MM/dd H:mm:ss")
        {
            HandParseResult.DatePlayed = ReadDateTime(format);
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadButtonSeatNumber()
        {
            HandParseResult.ButtonSeatNmb = ReadInt();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadTableNameUntil(char c)
        {
            // ReadUntil leaves the cursor on c and may return null, and TrimEnd on null throws, so
            // c must follow some text. Spaces before c are trimmed from the name.
            HandParseResult.TableName = ReadUntil(c).TrimEnd();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadTableNameUntil(int index)
        {
            HandParseResult.TableName = ReadUntil(index).TrimEnd();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadTableNameAfter(char c)
        {
            // Keeps c as the last character of the name while the cursor stays on c; if ReadUntil
            // returns null, the name is just c.
            HandParseResult.TableName = ReadUntil(c) + c;
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadTableSize()
        {
            HandParseResult.TableSize = ReadInt();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadTableSizeAfter(char c)
        {
            // Moves past c, or to the end when c is absent, before skipping to a digit, so a
            // missing number stores null.
            HandParseResult.TableSize = SkipAfter(c).ReadInt();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadTableNumber()
        {
            HandParseResult.TableNumber = ReadInt();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadTableNumberCurrent()
        {
            HandParseResult.TableNumber = ReadIntFromCurrent();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadRakeAfter(char c)
        {
            // Rake is the first number after c; if none is found, ReadDouble's 0.0 is stored.
            HandParseResult.Rake = SkipAfter(c).ReadDouble();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadRakeAfter(string s)
        {
            HandParseResult.Rake = SkipAfter(s).ReadDouble();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadBuyin()
        {
            HandParseResult.TournamentInfo.BuyIn = ReadDouble();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Debug view that marks the cursor with '*': "abc" at Index 1 shows "a*bc".
            return Stroke.Insert(Index, "*");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadTournamentId()
        {
            HandParseResult.TournamentInfo.TournamentId = ReadLong();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadTournamentRake()
        {
            HandParseResult.TournamentInfo.Rake = ReadDouble();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadTournamentCurrency()
        {
            // The currency symbol must sit right at the cursor, because nothing is skipped first.
            HandParseResult.TournamentInfo.Currency = ReadCurrencyFromStart();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadAnte()
        {
            HandParseResult.Ante = ReadDouble();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadSBAmount()
        {
            HandParseResult.SBAmount = ReadDouble();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadBBAmount()
        {
            HandParseResult.BBAmount = ReadDouble();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringReader ReadCurrency()
        {
            HandParseResult.Currency = ReadCurrencyFromStart();
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Currencies? ReadCurrencyFromStart()
        {
            // Maps the one symbol at the cursor to a Currencies value and consumes it; any other
            // character gives null without moving. Current is read unchecked, so the cursor must
            // not be at the end.
            if (Current == '$')
            {
                ReadNext();
                return Currencies.Dollar;
            }

            if (Current == '€')
            {
                ReadNext();
                return Currencies.Euro;
            }

            if (Current == '£')
            {
                ReadNext();
                return Currencies.Pound;
            }

            if (Current == '¥')
            {
                ReadNext();
                return Currencies.Yuan;
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PlayerParsedData ReadHeroPlayer(List<PlayerParsedData> playersSorted)
        {
            // Marks the matched player as hero and records its nickname. If ReadPlayer returns
            // null, the next line throws NullReferenceException, so a listed nickname must start
            // at the cursor.
            PlayerParsedData result = ReadPlayer(playersSorted);
            result.IsHero = true;
            HandParseResult.HeroName = result.Nickname;
            return result;
        }
    }
}
