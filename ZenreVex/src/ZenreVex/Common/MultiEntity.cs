/*
 * Base class for named, identifiable items that are stored with protobuf-net and can belong to a
 * pack. Each ProtoInclude tag maps one subtype, so data read back as MultiEntity rebuilds the
 * right derived class, and ProtoObject in turn includes this class under tag 107. Numbered members
 * 1 to 8 are written to the serialized data, while IsLocked is computed and protobuf-net does not
 * store PathDirectory.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using ProtoBuf;

namespace ZenreVex.Common
{
    /// <summary>
    /// Tag numbers are written into stored data and must stay the same for each subtype; new
    /// subtypes need unused numbers that also differ from member numbers 1 to 8. The interface is
    /// named with global:: because inside ZenreVex.Common a bare Common would resolve to this
    /// namespace.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [ProtoInclude(10, typeof(Model.Filter))]
    [ProtoInclude(11, typeof(Model.FilterGroup))]
    [ProtoInclude(12, typeof(Model.StatPage))]
    [ProtoInclude(13, typeof(Model.HudProfile))]
    [ProtoInclude(14, typeof(Model.PopupProfile))]
    [ProtoInclude(15, typeof(Model.PlayerTypeProfile))]
    [ProtoInclude(16, typeof(Model.TemplatedBorder))]
    [ProtoInclude(17, typeof(Model.TemplatedBackground))]
    [ProtoInclude(18, typeof(Model.TemplatedFont))]
    [ProtoInclude(19, typeof(Model.Template<BorderOptions>))]
    [ProtoInclude(20, typeof(Model.Template<FontOptions>))]
    [ProtoInclude(21, typeof(Model.Template<Model.CellBackground>))]
    [ProtoInclude(22, typeof(Model.ExpressionStat))]
    [ProtoInclude(23, typeof(Model.Badge))]
    [ProtoInclude(24, typeof(RangeResearch.RangeReport))]
    [ProtoInclude(25, typeof(Model.PlayerAlias))]
    public class MultiEntity : ProtoObject, IComparable<MultiEntity>, global::Common.IHasId
    {
        private int _id;
        private string _name;
        private bool _isBase;
        private string _description;
        
        [ProtoMember(1)]
        public int Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _id;
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _id = value;
        }
        
        [ProtoMember(2)]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _name;
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _name = value;
        }
        
        [ProtoMember(3)]
        public bool IsBase
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _isBase;
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _isBase = value;
        }
        
        [ProtoMember(4)]
        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _description;
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _description = value;
        }

        [ProtoMember(5)]
        public string PackId;

        [ProtoMember(6)]
        public string PackName;

        [ProtoMember(7)]
        public bool IsHiddenInEditor;

        [ProtoMember(8)]
        public bool ShouldBeRemovedIfNotPurchased;

        /// <summary>
        /// True once PackId holds any non-whitespace text; a null, empty or blank PackId means
        /// unlocked.
        /// </summary>
        public bool IsLocked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => !string.IsNullOrWhiteSpace(PackId);
        }

        private string _pathDirectory;

        public string PathDirectory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _pathDirectory;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _pathDirectory = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(MultiEntity other)
        {
            if (other == null)
                return 1;

            // Orders by Name using ordinal character codes, so "Zeta" sorts before "alpha"; a null
            // other, or a null Name on other, sorts before this entity.
            return string.Compare(Name, other.Name, StringComparison.Ordinal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Returns Name as it is, which may be null.
            return Name;
        }
    }
}
