/*
 * View model that copies border settings (edge value, type and brush) between a BorderOptions
 * model and bindable properties, raising a property-change notification on each set. SetModel
 * pushes the model's values into the properties and into the colour picker. GetModel writes them
 * back into the model that is passed in. The Changed event is raised only from the picker's
 * property-change handler, not from this view model's own setters.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Common;

namespace ZenreVex.Common
{
    public partial class BorderOptionsViewModel : ViewModelBase<BorderOptions>, IHasChangedEvent<BorderOptionsViewModel>
    {
        public event Action<BorderOptionsViewModel> Changed;
        List<double> availableThicknesses;
        List<BorderTypes> availableBorderTypes;
        double edgeValue;
        BorderTypes borderType;
        string borderBrush;
        ColorPickerViewModel borderBrushPicker;
        System.Windows.Input.ICommand selectNoBorderCommand;

        /// <summary>
        /// BorderBrushPicker must be assigned before this call, because its SelectedColor is set
        /// from the model's brush here.
        /// </summary>
        public override void SetModel(BorderOptions model)
        {
            EdgeValue = model.EdgeValue;
            BorderType = model.BorderType;
            BorderBrush = model.Brush;
            BorderBrushPicker.SelectedColor = model.Brush;
        }

        /// <summary>
        /// Mutates and returns the caller's own instance instead of building a new one; the
        /// available thickness and border-type lists are not copied.
        /// </summary>
        public override BorderOptions GetModel(BorderOptions model)
        {
            model.EdgeValue = EdgeValue;
            model.BorderType = BorderType;
            model.Brush = BorderBrush;

            return model;
        }

        public List<double> AvailableThicknesses { get => availableThicknesses; set => availableThicknesses = value; }
        public List<BorderTypes> AvailableBorderTypes { get => availableBorderTypes; set => availableBorderTypes = value; }
        public double EdgeValue { get => edgeValue; set { edgeValue = value; RaisePropertyChanged("EdgeValue"); } }
        public BorderTypes BorderType { get => borderType; set { borderType = value; RaisePropertyChanged("BorderType"); } }
        public string BorderBrush { get => borderBrush; set { borderBrush = value; RaisePropertyChanged("BorderBrush"); } }
        public ColorPickerViewModel BorderBrushPicker { get => borderBrushPicker; set { borderBrushPicker = value; RaisePropertyChanged("BorderBrushPicker"); } }
        public System.Windows.Input.ICommand SelectNoBorderCommand { get => selectNoBorderCommand; set => selectNoBorderCommand = value; }

        /// <summary>
        /// Sets BorderBrush to the command parameter string, but leaves the picker's SelectedColor
        /// as it was.
        /// </summary>
        void SelectNoBorder(string obj)
        {
            BorderBrush = obj;
        }

        /// <summary>
        /// Forwards every property change on the picker as a single Changed notification that
        /// carries this view model.
        /// </summary>
        void borderBrushPicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Changed?.Invoke(this);
        }
    }
}
