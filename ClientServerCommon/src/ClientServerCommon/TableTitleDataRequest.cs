using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>Asks the server to parse a table's window title of a room.</summary>
    [ProtoContract]
    public class TableTitleDataRequest : IRequestClientPacket<TableTitleData>
    {
        [ProtoMember(1)]
        public ClientPacketHeader Header { get; set; }

        /// <summary>
        /// Says which room's title format TableTitle is to be parsed by.
        /// </summary>
        [ProtoMember(2)]
        public int RoomId { get; set; }

        [ProtoMember(3)]
        public string TableTitle { get; set; }
    }
}
