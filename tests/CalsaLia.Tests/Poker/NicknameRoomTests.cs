/*
 * Nickname and room pairs work as dictionary keys by value, and a list of them survives a protobuf
 * round trip.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using Xunit;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Poker
{
    public class NicknameRoomTests
    {
        /// <summary>
        /// The list is wrapped in a contract type because the serializer needs a member number for
        /// each field.
        /// </summary>
        [ProtoContract]
        public class Players
        {
            [ProtoMember(1)] public List<NicknameRoom> Found;
        }

        [Fact]
        public void NicknameWithRoomIsTheStatisticsKey()
        {
            var stats = new Dictionary<NicknameRoom, int> { { "Hero".ToNicknameRoom(Rooms.PokerStars), 10 } };

            // A key built separately with the same nickname and room finds the entry.
            Assert.True(stats.ContainsKey(new NicknameRoom { Nickname = "Hero", Room = Rooms.PokerStars }));
            Assert.False(stats.ContainsKey("Hero".ToNicknameRoom(Rooms.Winamax)));
            // The nickname comparison is case-sensitive.
            Assert.False(stats.ContainsKey("hero".ToNicknameRoom(Rooms.PokerStars)));
            // Even an unrecognized room gives a key that differs from the default value.
            Assert.NotEqual(default(NicknameRoom), "Hero".ToNicknameRoom(Rooms.Unrecognized));
            // A single key gives back just itself as its players.
            Assert.Equal(new[] { "Hero".ToNicknameRoom(Rooms.GGNet) }, "Hero".ToNicknameRoom(Rooms.GGNet).GetPlayers());
        }

        [Fact]
        public void KeysSurviveProtobuf()
        {
            var players = new Players { Found = new List<NicknameRoom> { "A b".ToNicknameRoom(Rooms.GGNet), "c".ToNicknameRoom(Rooms.Pacific) } };
            var stream = new MemoryStream();
            Serializer.Serialize(stream, players);
            // The stream is rewound so that deserializing reads from the start.
            stream.Position = 0;

            Assert.Equal(players.Found, Serializer.Deserialize<Players>(stream).Found);
        }
    }
}
