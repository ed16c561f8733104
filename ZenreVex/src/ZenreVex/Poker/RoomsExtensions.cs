/*
 * Reads per-room metadata from attributes on Rooms enum members. Each attribute type has its own
 * EnumAttributesCache. Each accessor turns a missing attribute into a fallback: the enum name,
 * null, an empty list, false, Low priority, or an exception. SupportedAttribute alone drives both
 * IsSupported and Priority, so those two always agree. GetZoomName does not use attributes and is
 * a fixed switch.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Hud;

namespace ZenreVex.Poker
{
    public static class RoomsExtensions
    {
        private static readonly EnumAttributesCache<Rooms, NameAttribute> NameCache = new EnumAttributesCache<Rooms, NameAttribute>();

        private static readonly EnumAttributesCache<Rooms, AbbreviationAttribute> AbbreviationCache = new EnumAttributesCache<Rooms, AbbreviationAttribute>();

        private static readonly EnumAttributesCache<Rooms, ClassNameAttribute> ClassNameCache = new EnumAttributesCache<Rooms, ClassNameAttribute>();

        private static readonly EnumAttributesCache<Rooms, SupportedAttribute> SupportedCache = new EnumAttributesCache<Rooms, SupportedAttribute>();

        private static readonly EnumAttributesCache<Rooms, HhConvertersAttribute> HhConverterCache = new EnumAttributesCache<Rooms, HhConvertersAttribute>();

        private static readonly EnumAttributesCache<Rooms, OwnInjectionAttribute> OwnInjectionCache = new EnumAttributesCache<Rooms, OwnInjectionAttribute>();

        private static readonly EnumAttributesCache<Rooms, SideSoftwareAttribute> SideSoftwareCache = new EnumAttributesCache<Rooms, SideSoftwareAttribute>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FullName(this Rooms room)
        {
            // Falls back to the enum identifier, so the result is never null.
            return NameCache.GetValue(room)?.Value ?? room.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetClassName(this Rooms room)
        {
            // Returns null when the room has no ClassNameAttribute, so callers must handle null.
            return ClassNameCache.GetValue(room)?.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RoomsPriority Priority(this Rooms room)
        {
            // A room is High priority exactly when it carries SupportedAttribute; there is no
            // priority value of its own.
            return SupportedCache.GetValue(room) == null ? RoomsPriority.Low : RoomsPriority.High;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToAbbreviation(this Rooms room)
        {
            AbbreviationAttribute result = AbbreviationCache.GetValue(room);
            // Unlike the other accessors, a missing abbreviation is treated as an error and throws
            // instead of returning a default.
            if (result == null)
            { 
                throw new InvalidOperationException("No abbreviation for room = " + room);
            }

            return result.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<HhConverters> HhConverters(this Rooms room)
        {
            // A room with no HhConvertersAttribute gets a new empty list on each call, so callers
            // can enumerate without a null check.
            return HhConverterCache.GetValue(room)?.Converters ?? new List<Poker.HhConverters>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SideSoftware> IntegratedSideSoftwares(this Rooms room)
        {
            // Same rule as HhConverters: a missing attribute yields a new empty list.
            return SideSoftwareCache.GetValue(room)?.SideSoftwares ?? new List<SideSoftware>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsOwnInjectionSupported(this Rooms room)
        {
            // Only the presence of OwnInjectionAttribute matters; its contents are not read.
            return OwnInjectionCache.GetValue(room) != null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSupported(this Rooms room)
        {
            return SupportedCache.GetValue(room) != null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetZoomName(this Rooms room)
        {
            // PokerStars and every room not listed return "Zoom"; only PartyPoker, Pacific and
            // Winamax have their own names.
            switch (room)
            {
                case Rooms.PokerStars:
                    return "Zoom";
                case Rooms.PartyPoker:
                    return "FF";
                case Rooms.Pacific:
                    return "SNAP";
                case Rooms.Winamax:
                    return "Go Fast";
                default:
                    return "Zoom";
            }
        }
    }
}
