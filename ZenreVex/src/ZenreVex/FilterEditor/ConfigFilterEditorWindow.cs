using System;
using Common;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace ZenreVex.FilterEditor
{
    [ProtoContract]
    [Serializable]
    public class ConfigFilterEditorWindow : SingleFileObject<ConfigFilterEditorWindow>
    {
        private static ConfigFilterEditorWindow _instance;
        /// <summary>
        /// Protobuf tags identify fields in saved data, so keep these numbers unchanged when
        /// renaming or reordering fields.
        /// </summary>
        [ProtoMember(1)]
        public bool IsFitersTreeCollapsed;
        [ProtoMember(2)]
        public double FiltersTreeWidth;
        [ProtoMember(3)]
        public double ActionDetailsPanelWidth;

        public static ConfigFilterEditorWindow I
        {
            // Created and loaded on first access, then the same instance is returned afterwards.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _instance ?? (_instance = new ConfigFilterEditorWindow().Load()); }
        }
    }
}
