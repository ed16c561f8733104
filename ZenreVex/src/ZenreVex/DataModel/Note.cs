using System;
using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Both binary serialization and protobuf handle this class. Protobuf goes by the member
    /// numbers, so keep them stable.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class Note
    {
        /// <summary>A new note, with an Id of its own (the notes window puts a player's notes back by their Ids).</summary>
        public Note()
        {
            Id = Guid.NewGuid();
        }

        [ProtoMember(1)]
        public Guid Id;
        [ProtoMember(2)]
        public Guid NoteGroupId;
        [ProtoMember(3)]
        public string NoteGroupName;
        [ProtoMember(4)]
        public NoteBoxData NoteBoxData;
        [ProtoMember(5)]
        public DateTime DateWritten;
        [ProtoMember(6)]
        public int FilterId;
    }
}
