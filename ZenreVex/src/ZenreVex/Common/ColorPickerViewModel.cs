/*
 * Wraps a ColorPickerDialogViewModel for an expandable popup and mirrors its chosen colour.
 * Collapsing the popup through IsExpanded or Close triggers the dialog's OnClose, which saves the
 * selection and raises the dialog's Closing; that event is forwarded here as this object's
 * Closing. The dialog's colour changes are copied into SelectedColor and announced again through
 * SelectedColorChanged.
 */
using Common;
using System;
using System.ComponentModel;
using System.Windows.Input;


namespace ZenreVex.Common
{
    public partial class ColorPickerViewModel : ObservableObject
    {
        public event ColorPickerDialogViewModel.OnSelectedColorChanged SelectedColorChanged = delegate { };
        public event Action<ColorPickerViewModel> Closing = delegate { };

        #region Fields

        private bool isExpanded;

        private ColorPickerDialogViewModel colorPicker;

        #endregion Fields

        public ColorPickerViewModel(string selectedColor) : this()
        {
            // Null, empty or whitespace input falls back to "Gray": passing " " selects "Gray",
            // while "#FF0000" is kept. ColorPickerDialog must already be set by the chained
            // constructor.
            this.ColorPickerDialog.SelectedColor = string.IsNullOrWhiteSpace(selectedColor) ? "Gray" : selectedColor;
        }

        #region Properties

        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set
            {
                // If the popup will be closed
                if (!value && (this.isExpanded != value))
                {
                    // When the popup is closed, the ColorPickerDialog has to be saved
                    if (this.isExpanded)
                    {
                        this.ColorPickerDialog.OnClose();
                    }
                }

                this.isExpanded = value;
                // Notification is raised on every set, even when the value is unchanged.
                this.RaisePropertyChanged("IsExpanded");
            }
        }

        public ColorPickerDialogViewModel ColorPickerDialog
        {
            get { return this.colorPicker; }
            set
            {
                this.colorPicker = value;
                this.RaisePropertyChanged("ColorPickerDialog");
            }
        }



        private string selectedColor;
        public string SelectedColor
        {
            get
            {
                return this.selectedColor;
            }
            set
            {
                this.selectedColor = value;
                this.RaisePropertyChanged("SelectedColor");
            }
        }


        private ICommand closeCommand;

        public ICommand CloseCommand
        {
            get { return closeCommand; }
            set { closeCommand = value; }
        }



        #endregion Properties

        #region Methods

        private void Close()
        {
            // Going through the setter makes the close command save the selection the same way as
            // collapsing the popup does.
            this.IsExpanded = false;
        }


        private void ColorPickerDialog_Closing(ColorPickerDialogViewModel sender)
        {
            this.Closing(this);
        }

        private void ColorPickerDialog_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards this object's SelectedColor, not the dialog's. The dialog raises
            // SelectedColorChanged before PropertyChanged, so if the string overload handles the
            // former, the value here is already the new one.
            if (e.PropertyName == "SelectedColor")
            {
                if (this.SelectedColorChanged != null)
                {
                    // Fire the event when the property has changed
                    this.SelectedColorChanged(this.SelectedColor);
                }
            }
        }

        // When the property of the inner popup-viewmodel has changed, change this property as well
        private void ColorPickerDialog_PropertyChanged(string color)
        {
            // Routed through the setter so bindings on this view model see the new colour.
            this.SelectedColor = color;
        }

        #endregion Methods
    }
}
