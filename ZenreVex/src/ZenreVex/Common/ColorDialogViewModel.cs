/*
 * Holds the selected colour as a string and uses it as its model, so SetModel and GetModel both go
 * through SelectedColor. The setter raises SelectedColorChanged only when the text differs but
 * raises PropertyChanged on every assignment.
 */
using System;
using Common;

namespace ZenreVex.Common
{
    public class ColorDialogViewModel : ViewModelBase<string>
    {
        public event EventHandler<SingleValueEventArgs<string>> SelectedColorChanged;

        public ColorDialogViewModel(string model) : base(model, true, null)
        {
            // An empty handler is attached so the setter can invoke the event without a null
            // check.
            SelectedColorChanged = delegate {  };
        }
       
        public override void SetModel(string model)
        {
            SelectedColor = model;
        }

        /// <summary>
        /// The argument is ignored; the current selection is always returned.
        /// </summary>
        public override string GetModel(string model){
            return SelectedColor;
        }

        private string _selectedColor;

        public string SelectedColor
        {
            get => _selectedColor;
            set
            {
                // String equality, so assigning the same text again skips SelectedColorChanged.
                if (_selectedColor != value)
                {
                    _selectedColor = value;

                    SelectedColorChanged(this, new SingleValueEventArgs<string>(value));
                }

                RaisePropertyChanged(nameof(SelectedColor));
            }
        }
    }
}
