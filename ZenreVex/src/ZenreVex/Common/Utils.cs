/*
 * A set of standalone static helpers: WPF Thickness conversion, compact number formatting, enum
 * and flag listing, inclusive integer ranges, default entity names, case-insensitive substring
 * search, vector projection, bit-field packing into int and long, and object-graph comparison
 * through CompareNetObjects. Apart from two of them, the helper classes do not call one another.
 * In BitHelper, the bool, nullable-bool and Increment accessors are built on GetBits, SetBits and
 * ClearBits. MultiEntityHelper reads the current repository contents through Workflow.
 */
namespace ZenreVex.Common
{
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using KellermanSoftware.CompareNetObjects;
using JetBrains.Annotations;
using System.Runtime.CompilerServices;
using global::Common;
using ZenreVex.Model;

//ThicknessExtentions


    public static class ThicknessExtentions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SerializableThickness ToSerializableThickness(this Thickness thick)
        {
            // Copies the four sides across in Left, Top, Right, Bottom order.
            return new SerializableThickness(thick.Left, thick.Top, 
                thick.Right, thick.Bottom);
        }
    }

// BigNumberHelper


    public class BigNumberHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static string GetFormatted(int nmb)
        {
            // Whole thousands, truncated toward zero, pick the format tier.
            var sotni = nmb/1000;
            // Values under 1000, including every negative value, are printed unchanged.
            if (sotni < 1) return nmb.ToString();
            // Below 5000 one decimal is kept: 1234 gives "1.2k". The decimal separator follows the
            // current culture.
            if (sotni < 5)
                return String.Format("{0}k", Math.Round((double)nmb / 1000, 1));
            // Up to 999999 the value rounds to whole thousands: 12345 gives "12k". Math.Round
            // rounds to even by default, so 12500 also gives "12k".
            if (sotni < 1000)
                return String.Format("{0}k", Math.Round((double)nmb / 1000));
            // From one million on, the value is shown in millions with up to two decimals: 2500000
            // gives "2.5kk".
            return string.Format("{0}kk", Math.Round((double) nmb/1000000, 2));
        }
    }






//EnumHelper


    public static class EnumHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<T> GetValues<T>()
        {
            // T has no enum constraint, so a non-enum T fails at runtime inside Enum.GetValues.
            return (T[])Enum.GetValues(typeof(T));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<T> GetFlags<T>(T value)
        {
            // Returns every declared member whose bits are all present in value. Composite members
            // are included, and a zero-valued member always matches because HasFlag of zero is
            // true.
            return GetValues<T>().Where(x => ((Enum)(object)value).HasFlag((Enum)(object)x));
        }
    }

// ListHelper


    public class ListHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNullOrEmpty([CanBeNull] System.Collections.IList list)
        {
            return list == null || list.Count == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<int> EnumerateWholeNumbers(int from, int to, int step = 1)
        {
            // Both bounds are inclusive, and the direction follows the argument order: (1, 7, 3)
            // yields 1, 4, 7, and (5, 1, 2) yields 5, 3, 1. Being an iterator, nothing runs until
            // the sequence is enumerated.
            if (from <= to)
            {
                for (int i = from; i <= to; i += step)
                {
                    yield return i;
                }
            }
            else
            {
                for (int i = from; i >= to; i -= step)
                {
                    yield return i;
                }
            }
        }
    }

// MultiEntityHelper


    public class MultiEntityHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CanBeNull]
        public static string CreateNewUniqueName<T>() where T : MultiEntity
        {
            var rep = Workflow.Get<Repository<T>>();

            var name = "new name";

            var finalName = name;

            int i = 0;

            // The bare base name is tried first and suffixes then start at 1: if "new name" is
            // taken the result is "new name1", then "new name2".
            while (rep.ListObjects.Any(x => x.Name == finalName))
            {
                i++;
                finalName = name + i;
            }

            return finalName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CanBeNull]
        public static string GetEntityName<T>()
        {
            if (typeof (T) == typeof (Filter))
                return "Filter";

            // Only Filter has a name here. Any other type parameter throws, with the type name as
            // the message.
            throw new NotImplementedException(typeof (T).ToString());
        }
    }


// SearchHelper


    public class SearchHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ItemNotNull]
        [NotNull]
        public static IEnumerable<T> SearchByContain<T>(
            [CanBeNull] string searchString, [CanBeNull][ItemCanBeNull] IEnumerable<T> items,
            [NotNull] Func<T, string> getSearchableString, int limit = Int32.MaxValue)
        {
            // A null or empty query throws instead of matching everything. A whitespace-only query
            // passes this check and, once trimmed to empty, matches every non-null searchable
            // string.
            if (String.IsNullOrEmpty(searchString))
                throw new ArgumentException($"{nameof(searchString)} can't be empty");
            // Both sides are lowered with the current culture, but only the query is trimmed.
            var searchStringLowerTrimmed = searchString.ToLower().Trim();
            // A null item list gives an empty sequence, and items whose searchable string is null
            // are skipped. The result is lazy, stops after limit matches, and runs the selector
            // again on each enumeration.
            var list = items?.Where(x => getSearchableString(x)?.ToLower().Contains(searchStringLowerTrimmed) ?? false)
                .Take(limit);
            return list ?? Enumerable.Empty<T>();
        }
    }


    public static class VectorHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Vector GetProjection(Vector vector, Vector normalVector)
        {
            // AngleBetween returns signed degrees. Converting them to radians and taking the
            // cosine gives the length of vector along normalVector, and the sign of the angle does
            // not matter.
            var rad = Vector.AngleBetween(vector, normalVector)*System.Math.PI/180.0f;
            // normalVector is scaled by that length, so the result is the projection when
            // normalVector is a unit vector: (3,4) onto (1,0) gives (3,0).
            return Vector.Multiply(normalVector, vector.Length * System.Math.Cos(rad));
        }
    }

    public static class BitHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetBits(this int value, int bitCount, int startIndex = 0)
        {
            // Shifts the field down to bit 0 and masks bitCount bits: 108 (0b1101100) with
            // bitCount 3 and startIndex 2 gives 0b011, which is 3.
            return (value >> startIndex) & ((1 << bitCount) - 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long GetBits(this long value, int bitCount, int startIndex = 0)
        {
            // The mask is an int, so this overload reads fields of at most 31 bits.
            return (value >> startIndex) & ((1 << bitCount) - 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SetBits(this int value, int bitsToSet, int bitsCount, int startIndex)
        {
            // The field is cleared through the long overload and bitsToSet is ORed in unmasked, so
            // it must already fit in bitsCount bits. For example, 0xFF with 0b10, 2 bits at index
            // 4, gives 0xEF.
            return (int)(ClearBits(value, bitsCount, startIndex) | ((long)bitsToSet << startIndex));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long SetBits(this long value, long bitsToSet, int bitsCount, int startIndex)
        {
            return ClearBits(value, bitsCount, startIndex) | (bitsToSet << startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long ClearBits(this long value, int bitCount, int startIndex)
        {
            // Builds bitCount ones at startIndex and inverts them against long.MaxValue before
            // ANDing: 0xFF with bitCount 2 at index 4 masks 0x30 and gives 0xCF.
            return value & (long.MaxValue ^ ((long)((1 << bitCount) - 1) << startIndex));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PushBits(this int value, int bitsToSet, int bitCount)
        {
            // Appends a field at the low end: existing bits move up bitCount places and bitsToSet
            // fills the gap, so 0b101 pushed with 0b11 over 2 bits gives 0b10111. bitsToSet is not
            // masked.
            return (value << bitCount) | bitsToSet;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long Increment(this long value, int bitCount, int startIndex, int delta = 1)
        {
            long currentValue = GetBits(value, bitCount, startIndex);

            // The sum is written back unmasked, so delta must keep the field within bitCount bits.
            // A 3-bit field holding 7, incremented by 1, writes 8, which lands in the bit just
            // above the field.
            return SetBits(value, currentValue + delta, bitCount, startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBoolFromBits(this int value, int startIndex = 0)
        {
            return (GetBits(value, 1, startIndex) & 1) > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SetBool(this int bits, int startIndex, bool value)
        {
            return SetBits(bits, value ? 1 : 0, 1, startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetBoolFromBits(this long value, int startIndex = 0)
        {
            return (GetBits(value, 1, startIndex) & 1) > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long SetBool(this long bits, int startIndex, bool value)
        {
            return SetBits(bits, value ? 1 : 0, 1, startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? GetNullableBoolFromBits(this int bits, int startIndex = 0)
        {
            // A nullable bool takes two bits: startIndex+1 says whether a value is present and
            // startIndex holds it. Pairs 00 and 01 read as null, 10 as false, and 11 as true.
            if (!GetBoolFromBits(bits, startIndex + 1))
                return null;

            return GetBoolFromBits(bits, startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? GetNullableBoolFromBits(this long bits, int startIndex = 0)
        {
            if (!GetBoolFromBits(bits, startIndex + 1))
                return null;

            return GetBoolFromBits(bits, startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SetNullableBool(this int bits, bool? value, int startIndex = 0)
        {
            // Writes the presence bit first, then the value bit. Null stores 00, which also clears
            // any old value bit.
            return SetBits(SetBits(bits, value.HasValue ? 1 : 0, 1, startIndex + 1), (value.HasValue && value.Value) ? 1 : 0, 1, startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long SetNullableBool(this long bits, bool? value, int startIndex = 0)
        {
            return SetBits(SetBits(bits, value.HasValue ? 1 : 0, 1, startIndex + 1), (value.HasValue && value.Value) ? 1 : 0, 1, startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetBitsCount(this int bits, bool bitValue = true)
        {
            int count = 0;

            // Only positions up to the highest set bit are visited; the loop also ends when i
            // wraps negative at bit 31. Zeros are therefore counted only below the highest one:
            // 0b1010 gives 2 ones and 2 zeros, and any negative input gives 0.
            for (int i = 1; i > 0 && i <= bits; i <<= 1)
                count += bitValue ? ((i & bits) > 0) ? 1 : 0 : ((i & bits) > 0) ? 0 : 1;
            return count;
        }
    }

    public class CompareHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static ComparisonResult Compare([CanBeNull]object object1, [CanBeNull]object object2,
            [CanBeNull]List<string> ignoredProperties = null, [CanBeNull]List<Type> ignoredAttributes = null,
            bool ignoreTypes = false)
        {
            // Static members are skipped, members named in ignoredProperties are left out, and
            // collecting stops at 5 differences, so the result lists at most 5 mismatches. Members
            // marked NonSerialized are always ignored.
            var compare = new CompareLogic(new ComparisonConfig
            {
                CompareStaticFields = false,
                CompareStaticProperties = false,
                MembersToIgnore = ignoredProperties ?? new List<string>(),
                IgnoreObjectTypes = ignoreTypes,
                AttributesToIgnore = new List<Type> { typeof(NonSerializedAttribute) },
                MaxDifferences = 5,
            });
            if (ignoredAttributes != null)
            {
                // Extra attribute types are added after NonSerializedAttribute, so members
                // carrying either kind are skipped.
                compare.Config.AttributesToIgnore.AddRange(ignoredAttributes);
            }
            return compare.Compare(object1, object2);
        }
    }

}
