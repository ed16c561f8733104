/*
 * Wraps a panel's child collection so listeners hear about additions and removals once the base
 * collection has changed. Removal by index also raises a preview event first, while the element is
 * still in the collection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class ObservableUIElementCollection : UIElementCollection
    {
        public event Action<UIElement> ItemAdded;

        public event Action<UIElement> PreviewItemRemoved;

        public event Action<UIElement> ItemRemoved;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ObservableUIElementCollection(UIElement visualParent, FrameworkElement logicalParent) : base(visualParent, logicalParent)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int Add(UIElement element)
        {
            // Listeners run after the element is already in the collection.
            int num = base.Add(element);
            this.ItemAdded?.Invoke(element);
            return num;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Remove(UIElement element)
        {
            // Removal by element raises only ItemRemoved, with no preview event.
            base.Remove(element);
            this.ItemRemoved?.Invoke(element);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RemoveAt(int index)
        {
            // The element is read before removal because the index no longer refers to it
            // afterwards.
            UIElement uiElement = this[index];

            if (this.PreviewItemRemoved != null)
                this.PreviewItemRemoved(uiElement);

            base.RemoveAt(index);
            if (this.ItemRemoved == null)
                return;

            this.ItemRemoved(uiElement);
        }
    }
}
