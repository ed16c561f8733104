using System;
using Common;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>Settings of the popup/HUD designer.</summary>
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class MiscSettings : SingleFileObject<MiscSettings>
    {
        /// <summary>The side of one grid cell of the designer, in pixels: the step that dragged tables and cells snap to.</summary>
        [ProtoBuf.ProtoMember(1)]
        public double DesignerCellSize { get; set; } = 20d;
    }
}
