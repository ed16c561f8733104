using System;
using Common;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The editor's background dialog remembers what was last applied to cells: a custom background or a saved background template.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    public class ConfigEditorBackgroundDialog : SingleFileObject<ConfigEditorBackgroundDialog>
    {
        private static ConfigEditorBackgroundDialog instance;

        /// <summary>
        /// Loaded from its file on first use; every later read gets the same object.
        /// </summary>
        public static ConfigEditorBackgroundDialog I => instance ?? (instance = new ConfigEditorBackgroundDialog().Load());

        [ProtoMember(1)]
        public Model.CellBackground LastAppliedCustomBackground;

        [ProtoMember(2)]
        public int LastAppliedTemplatedBackgroundId;

        /// <summary>
        /// Tells which of the two fields above was applied last: the template id when true, the
        /// custom background when false.
        /// </summary>
        [ProtoMember(3)]
        public bool IsLastAppliedTemplatedBackground;
    }
}
