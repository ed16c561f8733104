/*
 * Holds the four edges of a WPF Thickness as public fields that protobuf-net and [Serializable]
 * can store, and converts back with ToThickness.
 */
using System;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace ZenreVex.Common
{
    [ProtoContract]
    [Serializable]
    public partial class SerializableThickness
    {
        /// <summary>
        /// Member numbers 1 to 4 fix the stored order Left, Top, Right, Bottom, and renumbering
        /// them breaks reading existing data.
        /// </summary>
        [ProtoMember(1)] public double Left;
        [ProtoMember(2)] public double Top;
        [ProtoMember(3)] public double Right;
        [ProtoMember(4)] public double Bottom;
        
        /// <summary>
        /// Gives deserializers a parameterless constructor, which leaves all edges at 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SerializableThickness()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SerializableThickness(double edge) : this(edge, edge, edge, edge)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double MaxEdgeValue()
        {
            // Picks the largest of the four edges: (1, 5, 3, 2) gives 5.
            return Math.Max(Math.Max(Left, Top), Math.Max(Right, Bottom));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Windows.Thickness ToThickness()
        {
            return new System.Windows.Thickness(Left, Top, Right, Bottom);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDefault()
        {
            // Compares exactly with 0, so 0.0001 on any edge counts as non-default.
            return Left == 0 && Top == 0 && Right == 0 && Bottom == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Formats the numbers with the current culture, in the order Left, Top, Right, Bottom.
            return string.Format("{0},{1},{2},{3}", Left, Top, Right, Bottom);
        }
    }
}
