/*
 * Lays children out at their natural size and pushes overlapping ones right or down until none
 * overlap. Measure records each child in Slots, and ApplyShift moves one slot of each intersecting
 * pair until a rescan finds none. The desired size reaches the furthest right and bottom slot
 * edges. Arrange places children from the Slots filled by the last measure pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;

namespace ZenreVex.Common
{
    public class StatsPagePanel : Panel
    {
        public List<ElementSlot> Slots = new List<ElementSlot>();

        public double MinGapBetweenElements
        {
            get { return (double)GetValue(MinGapBetweenElementsProperty); }
            set { SetValue(MinGapBetweenElementsProperty, value); }
        }

        /// <summary>
        /// The gap, 2 by default, is added past the other slot's edge on every shift, so shifted
        /// slots end up apart rather than just touching.
        /// </summary>
        public static readonly DependencyProperty MinGapBetweenElementsProperty =
            DependencyProperty.Register("MinGapBetweenElements", typeof(double), typeof(StatsPagePanel),
            new PropertyMetadata(2d));

        protected override Size MeasureOverride(Size availableSize)
        {
            Slots.Clear();
            // Replacing the constraint with infinity lets each child report its full natural size,
            // whatever space the panel was offered.
            availableSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

            foreach (FrameworkElement child in Children)
            {
                child.Measure(availableSize);
                Slots.Add(new ElementSlot(child));
            }

            ApplyShift(Slots);

            // Without children the panel wants no space. Returning early also keeps Max away from
            // an empty sequence, which would throw.
            if (Slots.Count <= 0)
                return new Size();

            return new Size(
                Slots.Max(x => x.Bounds.X + x.Bounds.Width),
                Slots.Max(x => x.Bounds.Y + x.Bounds.Height)
                );
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (ElementSlot slot in Slots)
            {
                // Arrange applies the element's margin inside the given rect, so starting the rect
                // Margin.Left and Margin.Top earlier places the element at the slot's own X and Y.
                slot.Element.Arrange(new Rect(
                    slot.Bounds.X - slot.Element.Margin.Left,  
                    slot.Bounds.Y - slot.Element.Margin.Top,
                    slot.Bounds.Width + slot.Element.Margin.Left,   // exclude indent between panel 
                    slot.Bounds.Height + slot.Element.Margin.Top    // exclude indent between panel 
                    ));
            }

            return finalSize;
        }

        private void ApplyShift(List<ElementSlot> slots)
        {
            var intersectingPairs = GetIntersectingPairs(slots);
            // All pairs found in one scan are shifted, even ones that an earlier shift in the same
            // pass already separated. Only a fresh scan that finds no overlap ends the loop.
            while (intersectingPairs.Count > 0)
            {
                foreach (var pair in intersectingPairs)
                {
                    Shift(pair);
                }

                intersectingPairs = GetIntersectingPairs(slots);
            }
        }
        private List<IntersectingPair> GetIntersectingPairs(List<ElementSlot> slots)
        {
            var intersectedElements = new List<IntersectingPair>();
            for (var i = 0; i < slots.Count; i++)
            {
                var elementI = slots[i];
                // Starting j at i + 1 tests each pair of slots once, with the earlier child first.
                for (var j = i + 1; j < slots.Count; j++)
                {
                    if (slots[j].Bounds.IntersectsWith(elementI.Bounds))
                        intersectedElements.Add(new IntersectingPair
                        {
                            Slots = new List<ElementSlot> { elementI, slots[j] }
                        });
                }
            }
            return intersectedElements;
        }
        private void Shift(IntersectingPair intersectingPair)
        {
            var movingVector = GetMovingVector(intersectingPair.Slots[0], intersectingPair.Slots[1]);
            movingVector.Slot.Bounds = movingVector.Slot.Bounds.Shift(movingVector.Vector.X, movingVector.Vector.Y);
        }
        private MovingVector GetMovingVector(ElementSlot slot1, ElementSlot slot2)
        {
            var intersectionRect = slot1.Bounds.GetIntersectionWith(slot2.Bounds);
            // Each vector is the offset of the overlap's top-left corner from that slot's top-left
            // corner.
            var shiftVector1 = new Vector(intersectionRect.X - slot1.Bounds.X, intersectionRect.Y - slot1.Bounds.Y);
            var shiftVector2 = new Vector(intersectionRect.X - slot2.Bounds.X, intersectionRect.Y - slot2.Bounds.Y);

            var movingVectors = new List<MovingVector>();

            // If the overlap sits further right of slot2's corner than below it, slot1 moves right
            // past slot2's right edge plus the gap; otherwise it moves below slot2's bottom. For
            // example, with slot1 starting at X 0, slot2's right edge at 70 and a gap of 2, slot1
            // moves 72.
            if (shiftVector2.X >= shiftVector2.Y)
            {
                movingVectors.Add(new MovingVector
                {
                    Slot = slot1,
                    Vector = new Vector(slot2.Bounds.Right - slot1.Bounds.Left + MinGapBetweenElements, 0)
                });
            }
            else
            {
                movingVectors.Add(new MovingVector
                {
                    Slot = slot1,
                    Vector = new Vector(0, slot2.Bounds.Bottom - slot1.Bounds.Top + MinGapBetweenElements)
                });
            }

            // This is the same choice with the roles swapped, giving the candidate that moves
            // slot2 instead.
            if (shiftVector1.X >= shiftVector1.Y)
            {
                movingVectors.Add(new MovingVector
                {
                    Slot = slot2,
                    Vector = new Vector(slot1.Bounds.Right - slot2.Bounds.Left + MinGapBetweenElements, 0)
                });
            }
            else
            {
                movingVectors.Add(new MovingVector
                {
                    Slot = slot2,
                    Vector = new Vector(0, slot1.Bounds.Bottom - slot2.Bounds.Top + MinGapBetweenElements)
                });
            }

            // The candidate that WithMinValue picks by squared length is applied. Each vector has
            // only one nonzero component, so squaring keeps the length order.
            return movingVectors.WithMinValue(x => x.Vector.LengthSquared);
        }
    }
    public partial class ElementSlot
    {
        public FrameworkElement Element;
        public Rect Bounds;
        public override string ToString()
        {
            return Bounds.ToString();
        }
    }
    /// <summary>
    /// Holds one candidate shift: the slot to move and the offset to add to its bounds.
    /// </summary>
    public class MovingVector
    {
        public ElementSlot Slot;
        public Vector Vector;
        public override string ToString()
        {
            return string.Format("{0},{1}", Vector.X, Vector.Y);
        }
    }
    public class IntersectingPair
    {
        public List<ElementSlot> Slots;
        public override string ToString()
        {
            return Slots[0].ToString() + " x " + Slots[1];
        }
    }
}
