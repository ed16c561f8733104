/*
 * Shows the dragged data through a template as a copy at 0.7 opacity in an adorner layer. The
 * constructor adds the adorner to the layer. SetPosition stores an offset and asks the layer to
 * update, and GetDesiredTransform adds that offset as a translation after the layer's own
 * transform. Detach takes the adorner out of the layer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.Common
{
    /// <summary>
    /// The picture of the dragged item (its data shown through the drag source's AdornerTemplate), half transparent, drawn
    /// in the window's adorner layer over the source and moved with the mouse by SetPosition (relative to the source).
    /// </summary>
    public class DraggedAdorner : Adorner
    {
        private readonly ContentPresenter contentPresenter;
        private readonly AdornerLayer adornerLayer;
        private double left;
        private double top;

        public DraggedAdorner(object dragDropData, DataTemplate dragDropTemplate, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            this.adornerLayer = adornerLayer;
            contentPresenter = new ContentPresenter { Content = dragDropData, ContentTemplate = dragDropTemplate, Opacity = 0.7 };
            // The presenter, added here and returned by the two overrides at the end, is the only
            // visual child, so measure, arrange and rendering all reach it.
            AddVisualChild(contentPresenter);
            // Hit tests pass through the picture to the elements under the mouse.
            IsHitTestVisible = false;
            // With a null layer the adorner is never shown, and SetPosition and Detach do nothing
            // to any layer.
            adornerLayer?.Add(this);
        }

        public void SetPosition(double left, double top)
        {
            this.left = left;
            this.top = top;
            adornerLayer?.Update(AdornedElement);
        }

        public void Detach()
        {
            adornerLayer?.Remove(this);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            contentPresenter.Measure(constraint);
            return contentPresenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => contentPresenter;

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // The translation comes after the base transform, so left and top shift the picture
            // from where the adorned element sits.
            result.Children.Add(new TranslateTransform(left, top));
            return result;
        }
    }
}
