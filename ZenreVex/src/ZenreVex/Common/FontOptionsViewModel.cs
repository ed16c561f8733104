/*
 * An editable view model over a FontOptions model. SetModel copies font size, foreground, bold and
 * underline into backing fields through setters that each raise a property-change notification,
 * and GetModel writes those values back into the model it is given. ForegroundPicker creates a
 * color picker on first read, and that picker's color changes feed into Foreground.
 * OnPropertyChanged forwards any property change to the Changed event. All instances share one
 * static list of font sizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Common;

namespace ZenreVex.Common
{
    public partial class FontOptionsViewModel : ViewModelBase<FontOptions>, IHasChangedEvent<FontOptionsViewModel>
    {
        /// <summary>
        /// Runs once per type, before first use, so every instance shares the same list of sixteen
        /// sizes.
        /// </summary>
        static FontOptionsViewModel()
        {
            _availableFontSizes = new List<double>()
            {
                7, 8, 9, 10, 11, 12, 13, 14, 15, 16,
                18, 20, 22, 24, 26, 30
            };
        }

        /// <summary>
        /// Rejects null. Assigning through the properties rather than the fields means each copied
        /// value raises its own change notification.
        /// </summary>
        public override void SetModel(FontOptions model)
        {
            if (model is null)
                throw new ArgumentNullException("model");

            FontSize = model.FontSize;
            Foreground = model.Foreground;
            IsBold = model.IsBold;
            IsUnderlined = model.IsUnderlined;
        }

        /// <summary>
        /// Fills the instance passed in instead of creating one, and returns that same reference so
        /// calls can be chained.
        /// </summary>
        public override FontOptions GetModel(FontOptions model)
        {
            model.FontSize = FontSize;
            model.Foreground = Foreground;
            model.IsBold = IsBold;
            model.IsUnderlined = IsUnderlined;

            return model;
        }

        private void InitForegroundPicker()
        {
            // The picker starts from the base class Model's Foreground, not from the current
            // Foreground property, and this view model subscribes to the picker's selection event.
            _foregroundPicker = new ColorPickerViewModel(base.Model.Foreground);
            _foregroundPicker.SelectedColorChanged += OnForegroundPickerSelectedColorChanged;
        }

        void OnForegroundPickerSelectedColorChanged(string color)
        {
            Foreground = color;
        }

        public List<double> AvailableFontSizes
        {
            get
            {
                return _availableFontSizes;
            }
        }

        public double FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
                RaisePropertyChanged("FontSize");
            }
        }

        public string Foreground
        {
            get
            {
                return _foreground;
            }
            set
            {
                _foreground = value;
                RaisePropertyChanged("Foreground");
            }
        }

        public bool IsBold
        {
            get
            {
                return _isBold;
            }
            set
            {
                _isBold = value;
                RaisePropertyChanged("IsBold");
            }
        }

        public bool IsUnderlined
        {
            get
            {
                return _isUnderlined;
            }
            set
            {
                _isUnderlined = value;
                RaisePropertyChanged("IsUnderlined");
            }
        }

        public ColorPickerViewModel ForegroundPicker
        {
            get
            {
                // Lazy creation means the picker exists only if something reads it. Assigning null
                // through the setter makes the next read create a fresh picker.
                if (_foregroundPicker is null)
                    InitForegroundPicker();

                return _foregroundPicker;
            }
            set
            {
                _foregroundPicker = value;
                RaisePropertyChanged("ForegroundPicker");
            }
        }

        /// <summary>
        /// The handler receives this view model itself, so subscribers can read every current value
        /// from it.
        /// </summary>
        public event Action<FontOptionsViewModel> Changed;

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Changed?.Invoke(this);
        }

        /// <summary>
        /// AvailableFontSizes returns this instance directly, so a change made through it is seen
        /// by every instance.
        /// </summary>
        static readonly List<double> _availableFontSizes;

        double _fontSize;
        string _foreground;
        bool _isBold;
        bool _isUnderlined;
        ColorPickerViewModel _foregroundPicker;
    }
}
