/*
 * Holds a border's edge width, brush name and side selection as a protobuf-serializable record,
 * and turns them into a WPF Thickness. IsDefault reports the empty state, while BorderThickness
 * picks which sides get the edge from BorderType and scales them by EdgeValue.
 */
using System;
using System.Runtime.CompilerServices;
using Common;
using ProtoBuf;
using System.Windows;
using System.Windows.Markup;

namespace ZenreVex.Common
{
    [Serializable]
    [ProtoContract]
    public class BorderOptions : IHasIsDefault
    {
        /// <summary>
        /// IsRequired makes protobuf always write this member, even when the width is zero.
        /// </summary>
        [ProtoMember(1, IsRequired = true)] 
        public double EdgeValue;
        [ProtoMember(2)]
        public string Brush;
        [ProtoMember(3)]
        public BorderTypes BorderType;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDefault()
        {
            // The 1e-05 tolerance makes tiny floating-point residue count as no width; all three
            // conditions must hold, so a blank brush with a real width is not default.
            return EdgeValue.IsAlmostZero(1e-05) && string.IsNullOrWhiteSpace(Brush) && BorderType == BorderTypes.Outer;
        }

        public Thickness BorderThickness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Each case builds per-side flags with ThicknessHelper.Create and scales them by
                // EdgeValue, so with EdgeValue 2 and LeftOnly only the first flag is set and only
                // that side gets width 2.
                switch (BorderType)
                {
                    case BorderTypes.Outer:
                    case BorderTypes.All:
                        return ThicknessHelper.Create(true, true, true, true).Multiply(EdgeValue);
                    case BorderTypes.BottomOnly:
                        return ThicknessHelper.Create(false, false, false, true).Multiply(EdgeValue);
                    // Inner and NoBoder give an empty Thickness whatever EdgeValue holds.
                    case BorderTypes.Inner:
                    case BorderTypes.NoBoder:
                        return new Thickness();
                    case BorderTypes.LeftOnly:
                        return (ThicknessHelper.Create(true, false, false, false)).Multiply(EdgeValue);
                    case BorderTypes.RightOnly:
                        return (ThicknessHelper.Create(false, false, true, false)).Multiply(EdgeValue);
                    case BorderTypes.TopOnly:
                        return ThicknessHelper.Create(false, true, false, false).Multiply(EdgeValue);
                    // An enum value with no case here, such as an unmapped number from serialized
                    // data, throws instead of falling back to a default border.
                    default:
                        throw new ArgumentOutOfRangeException(nameof(BorderType));
                }
            }
        }
    }
}
