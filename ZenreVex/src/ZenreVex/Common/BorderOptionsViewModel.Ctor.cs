/*
 * Fills a border editor from a BorderOptions model: the fixed thicknesses, every BorderTypes
 * value, a colour picker started from the model's brush whose chosen colour becomes BorderBrush,
 * and a command for no border.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;

namespace ZenreVex.Common
{
    public partial class BorderOptionsViewModel
    {
        /// <summary>
        /// This one static list is handed to every instance as is, so a change to it changes the
        /// thicknesses offered by all editors.
        /// </summary>
        static readonly List<double> thicknesses = new List<double> { 0, 0.5, 1, 1.5, 2, 2.5, 3, 4, 5 };

        /// <summary>The border with its colour picker, the thicknesses and border types to choose from and "no border".</summary>
        public BorderOptionsViewModel(BorderOptions model) : base(model, false)
        {
            AvailableThicknesses = thicknesses;
            AvailableBorderTypes = Enum.GetValues(typeof(BorderTypes)).Cast<BorderTypes>().ToList();
            BorderBrushPicker = new ColorPickerViewModel(model.Brush);
            BorderBrushPicker.PropertyChanged += borderBrushPicker_PropertyChanged;
            BorderBrushPicker.SelectedColorChanged += color => BorderBrush = color;
            SelectNoBorderCommand = new RelayCommand<string>(SelectNoBorder);
            SetModel(model);
        }
    }
}
