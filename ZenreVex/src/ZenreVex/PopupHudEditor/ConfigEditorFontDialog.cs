using System;
using Common;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The editor's font dialog remembers what was last applied to cells: a custom font or a saved font template.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    public class ConfigEditorFontDialog : SingleFileObject<ConfigEditorFontDialog>
    {
        private static ConfigEditorFontDialog instance;

        /// <summary>
        /// Loaded from its file on first use; every later read gets the same object.
        /// </summary>
        public static ConfigEditorFontDialog I => instance ?? (instance = new ConfigEditorFontDialog().Load());

        [ProtoMember(1)]
        public FontOptions LastAppliedFont;

        [ProtoMember(2)]
        public int LastAppliedTemplatedFontId;

        /// <summary>
        /// Tells which field above was applied last: the template id when true, the custom font
        /// when false.
        /// </summary>
        [ProtoMember(3)]
        public bool IsLastAppliedTemplatedFont;
    }
}
