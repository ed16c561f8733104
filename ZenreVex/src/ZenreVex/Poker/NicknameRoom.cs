using System;
using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Poker
{
    /// <summary>
    /// A player: nickname with its room. The key of every player's statistics.
    /// </summary>
    [ProtoContract]
    public struct NicknameRoom : IEquatable<NicknameRoom>, IPlayersProvider
    {
        /// <summary>
        /// The protobuf tags 1 and 2 identify the fields in stored data. Renumbering them makes
        /// players saved earlier unreadable or mixed up.
        /// </summary>
        [ProtoMember(1)]
        public string Nickname;

        [ProtoMember(2)]
        public Rooms Room;

        public NicknameRoom(string nickname, Rooms room)
        {
            Nickname = nickname;
            Room = room;
        }

        /// <summary>
        /// The player himself
        /// </summary>
        public IEnumerable<NicknameRoom> GetPlayers()
        {
            yield return this;
        }

        /// <summary>
        /// Equality is ordinal and case-sensitive, so "Bob" and "bob" in one room are two players.
        /// A null nickname equals only another null nickname in the same room.
        /// </summary>
        public bool Equals(NicknameRoom other) => Room == other.Room && string.Equals(Nickname, other.Nickname, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is NicknameRoom other && Equals(other);

        /// <summary>
        /// This hash is built from the same two fields Equals compares, so equal players always
        /// hash alike. Keep the two methods in step.
        /// </summary>
        public override int GetHashCode() => ((Nickname?.GetHashCode() ?? 0) * 397) ^ (int)Room;

        public static bool operator ==(NicknameRoom a, NicknameRoom b) => a.Equals(b);

        public static bool operator !=(NicknameRoom a, NicknameRoom b) => !a.Equals(b);

        /// <summary>The player as the lists show him: nickname and room's abbreviation.</summary>
        public override string ToString() => $"{Nickname} ({Room.ToAbbreviation()})";
    }

    public static class NicknameRoomExtensions
    {
        public static NicknameRoom ToNicknameRoom(this string nickname, Rooms room) => new NicknameRoom(nickname, room);
    }
}
