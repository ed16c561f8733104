using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// What the popup/HUD editor remembers between its openings: the widths and collapsed states of its panels,
    /// the last profiles edited, the hand history shown in its preview, the last table sizes and backgrounds chosen.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [Config]
    public partial class ConfigPopupHudEditor : SingleFileObject<ConfigPopupHudEditor>
    {
        private static ConfigPopupHudEditor instance;

        /// <summary>
        /// Loaded once on first use; changes reach the file only when Save is called.
        /// </summary>
        public static ConfigPopupHudEditor I => instance ?? (instance = new ConfigPopupHudEditor().Load());

        /// <summary>
        /// The ProtoMember numbers identify the fields in the saved file; changing or reusing one
        /// breaks reading settings already saved.
        /// </summary>
        [ProtoMember(1)]
        public double PropertiesPanelWidth;

        [ProtoMember(2)]
        public double FiltersTreeWidth;

        [ProtoMember(3)]
        public bool IsPropertiesPanelCollapsed;

        [ProtoMember(4)]
        public bool IsFiltersPanelCollapsed;

        [ProtoMember(5)]
        public int LastSelectedHudProfileId;

        [ProtoMember(6)]
        public int LastSelectedPopupProfileId;

        [ProtoMember(7)]
        public string PreviewedHandHistory;

        /// <summary>
        /// Newest first. AddTableDialogViewModel keeps at most five and moves a size that is added
        /// again to the front.
        /// </summary>
        [ProtoMember(8)]
        public List<TableSize> LastAddedTableSizes = new List<TableSize>();

        [ProtoMember(9)]
        public List<string> LastSelectedBackgrounds = new List<string>();
    }
}
