/*
 * Holds an editable copy of a ColorMarker's color, description and IsReg flag for binding, moving
 * values in from the model through SetModel and back out through GetModel.
 */
using System.ComponentModel.DataAnnotations;
using ZenreVex.Common;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Config
{
    public class ColorMarkerViewModel : ViewModelBase<ColorMarker>
    {
        private ColorPickerViewModel color;
        private string description;
        private bool isReg;

        public ColorMarkerViewModel(ColorMarker model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {

        }

        public override void SetModel(ColorMarker model)
        {
            // Wraps the model color in a new picker view model on each load, so edits stay in the
            // picker and reach the model only when GetModel reads its SelectedColor.
            Color = new ColorPickerViewModel(model.Color);
            Description = model.Description;
            IsReg = model.IsReg;
        }

        public override ColorMarker GetModel(ColorMarker model)
        {
            // Writes into the passed model and returns that same instance, so the caller's object
            // is changed in place.
            model.Color = Color.SelectedColor;
            model.Description = Description;
            model.IsReg = IsReg;
            return model;
        }

        public ColorPickerViewModel Color
        {
            get => color;
            set
            {
                color = value;
                RaisePropertyChanged("Color");
            }
        }

        public string Description
        {
            get => description;
            set
            {
                description = value;
                RaisePropertyChanged("Description");
            }
        }

        public bool IsReg
        {
            get => isReg;
            set
            {
                isReg = value;
                RaisePropertyChanged("IsReg");
            }
        }
    }
}
