/*
 * Settings for the notes icon: two stored filters (showdown only and a minimum pot in big blinds)
 * plus size, colour and font properties. The AutoView attribute on the class lets a view be built
 * from its members, and each sizing property is marked to be skipped by that view.
 */
using System;
using System.Windows;
using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [Config, AutoView, ViewModel(typeof(ConfigNotesIconViewModel))]
    [ProtoContract]
    public class ConfigNotesIcon : SingleFileObject<ConfigNotesIcon>
    {
        static ConfigNotesIcon sI;

        public static ConfigNotesIcon I => sI ?? (sI = new ConfigNotesIcon().Load());

        [ProtoMember(1)]
        public bool ToShowOnlyWithShowdown = false;
        [ProtoMember(2)]
        public double MinPotSizeToShowInBB = 0;
        /// <summary>
        /// These properties have no ProtoMember number, so protobuf serialization leaves them out
        /// and they are set only at runtime.
        /// </summary>
        [AutoView(IsIngored = true)]
        public double Width { get; set; }
        [AutoView(IsIngored = true)]
        public double Height { get; set; }
        [AutoView(IsIngored = true)]
        public double MarkerWidth { get; set; }
        [AutoView(IsIngored = true)]
        public double MarkerHeight { get; set; }

        [AutoView(IsIngored = true)]
        public string Background { get; set; }
        [AutoView(IsIngored = true)]
        public string MarkerBackground { get; set; }
        [AutoView(IsIngored = true)]
        public string Foreground { get; set; }
        [AutoView(IsIngored = true)]
        public int FontSize { get; set; }

    }
}
