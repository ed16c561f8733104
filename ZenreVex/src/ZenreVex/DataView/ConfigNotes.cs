/*
 * Stores the font sizes and brush strings for displaying notes, serialized by protobuf member
 * number and loaded once on first access through I.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
    [System.Serializable]
    [ViewModel(typeof(ConfigNotesViewModel))]
    [ConfigAttribute]
    [ProtoBuf.ProtoContract]
    public partial class ConfigNotes : SingleFileObject<ConfigNotes>
    {
        private static ConfigNotes _instance;

        /// <summary>
        /// These numbers identify fields in stored data, so renumbering or reusing one would
        /// mismatch settings that were already saved.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public double NotesFontSize;
        [ProtoBuf.ProtoMember(2)]
        public string NotesForeground;
        [ProtoBuf.ProtoMember(3)]
        public double DateFontSize;
        [ProtoBuf.ProtoMember(4)]
        public string DateForeground;
        [ProtoBuf.ProtoMember(5)]
        public string Background;
        [ProtoBuf.ProtoMember(6)]
        public string SeparatorBrush;
        [ProtoBuf.ProtoMember(7)]
        public string StatNoteMarkerBrush;

        public static ConfigNotes I => _instance ?? (_instance = new ConfigNotes().Load());
    }
}
