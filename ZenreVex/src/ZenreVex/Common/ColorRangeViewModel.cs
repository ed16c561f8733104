/*
 * Wraps a ColorRange model for binding, holding a RangeViewModel for its range and a
 * ColorPickerViewModel for its colour, and copies both in from the model and back out. The
 * constructor forwards false as the base's second argument and calls SetModel itself only after it
 * creates ColorPicker, because SetModel writes into the picker. GetModel writes the picked colour
 * and the range back into the instance it is given and returns that same instance.
 */
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class ColorRangeViewModel : ViewModelBase<ColorRange>
    {
        private RangeViewModel _range;
        private ColorPickerViewModel _colorPicker;
        /// <summary>
        /// Set only through the Color property; neither SetModel nor GetModel reads or writes it.
        /// </summary>
        private string _color;

        /// <summary>A colour range of the preflop diagram's settings: its range and the colour picked for it.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ColorRangeViewModel(ColorRange model, bool setModel = true, object parent = null)
            : base(model, false, parent)
        {
            ColorPicker = new ColorPickerViewModel();
            if (setModel && model != null)
                SetModel(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ColorRange model)
        {
            ColorPicker.SelectedColor = model.Color;

            // Each call builds a new RangeViewModel rather than updating the old one, and the
            // setter's notice lets bindings switch to it.
            Range = new RangeViewModel(model.Range);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ColorRange GetModel(ColorRange model)
        {
            model.Color = ColorPicker.SelectedColor;
            // Needs Range to have been set, which only SetModel or the Range setter does.
            model.Range = Range.GetModel();

            return model;
        }

        public RangeViewModel Range
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _range;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _range = value;

                RaisePropertyChanged("Range");
            }
        }

        public ColorPickerViewModel ColorPicker
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _colorPicker;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _colorPicker = value;

                RaisePropertyChanged("ColorPicker");
            }
        }

        public string Color
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _color;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _color = value;

                RaisePropertyChanged("Color");
            }
        }
    }
}
