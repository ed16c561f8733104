/*
 * Exposes a WPF Rect as four bindable numbers, each raising its own change notice, and rebuilds a
 * Rect from them on demand. SetModel copies X, Y, Width and Height in, raising four notices.
 * GetModel ignores its argument and returns a new Rect built from the current values.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Common;

namespace ZenreVex.Common
{
    public class RectViewModel : ViewModelBase<Rect>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RectViewModel(Rect model) : base(model)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(Rect model)
        {
            X = model.X;
            Y = model.Y;
            Width = model.Width;
            Height = model.Height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Rect GetModel(Rect model)
        {
            // The Rect constructor rejects a negative width or height, so a negative Width or
            // Height set here makes this call throw.
            return new Rect(X, Y, Width, Height);
        }

        private double _x;
        public double X
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _x;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The setters notify on every assignment, even when the value is unchanged.
                _x = value;

                RaisePropertyChanged("X");
            }
        }

        private double _y;
        public double Y
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _y;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _y = value;

                RaisePropertyChanged("Y");
            }
        }

        private double _width;
        public double Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _width;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _width = value;

                RaisePropertyChanged("Width");
            }
        }

        private double _height;
        public double Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _height;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _height = value;

                RaisePropertyChanged("Height");
            }
        }

        public Point Center
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => new Point(X + Width / 2, Y + Height / 2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Uses the base's parameterless GetModel and Rect's own text form.
            return GetModel().ToString();
        }
    }
}
