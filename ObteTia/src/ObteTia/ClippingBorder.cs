using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObteTia
{
    /// <summary>
    /// A Border that clips its child to its own rounded corners (a plain Border lets the child's corners show over them).
    /// </summary>
    public class ClippingBorder : Border
    {
        private readonly RectangleGeometry _clipRect = new RectangleGeometry();
        private object _oldClip;

        protected override void OnRender(DrawingContext dc)
        {
            OnApplyChildClip();
            base.OnRender(dc);
        }

        public override UIElement Child
        {
            get => base.Child;
            set
            {
                if (Child == value)
                    return;

                // restore the clip that the old child had before it was put here
                if (Child != null)
                {
                    if (_oldClip == null || _oldClip == DependencyProperty.UnsetValue)
                        Child.ClearValue(ClipProperty);
                    else
                        Child.SetValue(ClipProperty, _oldClip);
                }

                _oldClip = value?.ReadLocalValue(ClipProperty);
                base.Child = value;
            }
        }

        protected virtual void OnApplyChildClip()
        {
            UIElement child = Child;
            if (child == null)
                return;

            _clipRect.RadiusX = _clipRect.RadiusY = System.Math.Max(0.0, CornerRadius.TopLeft - BorderThickness.Left * 0.5);
            _clipRect.Rect = new Rect(child.RenderSize);
            child.Clip = _clipRect;
        }
    }
}
