using System;
using Common;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The editor's border dialog remembers what was last applied to cells: a custom border or a saved border template.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    public class ConfigEditorBorderDialog : SingleFileObject<ConfigEditorBorderDialog>
    {
        private static ConfigEditorBorderDialog instance;

        /// <summary>
        /// Loaded from its file on first use; every later read gets the same object.
        /// </summary>
        public static ConfigEditorBorderDialog I => instance ?? (instance = new ConfigEditorBorderDialog().Load());

        [ProtoMember(1)]
        public BorderOptions LastAppliedCustomBorder;

        [ProtoMember(2)]
        public int LastAppliedTemplatedBorderId;

        /// <summary>
        /// Tells which field above was applied last: the template id when true, the custom border
        /// when false.
        /// </summary>
        [ProtoMember(3)]
        public bool IsLastAppliedTemplatedBorder;
    }
}
