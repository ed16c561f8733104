/*
 * Holds the colour chosen in a picker popup and reports each change to listeners. A choice arrives
 * either from the canvas's SelectingColorCompleted event, converted to a string, or from
 * SelectColorCommand with a colour string. Both paths go through the SelectedColor setter, which
 * fires SelectedColorChanged first and PropertyChanged second. OnClose appends a non-null
 * selection to ConfigColorPicker's last-selection list and saves it, then raises Closing.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public partial class ColorPickerDialogViewModel : ObservableObject
    {
        public delegate void OnSelectedColorChanged(string newColor);

        /// <summary>
        /// Starting with an empty delegate lets the setter and OnClose raise these events without a
        /// null check.
        /// </summary>
        public event OnSelectedColorChanged SelectedColorChanged = delegate { };
        public event Action<ColorPickerDialogViewModel> Closing = delegate { };


        #region Fields

        /// <summary>
        /// Written only in OnClose, with the selection that was just saved.
        /// </summary>
        private string savedColor;

        private List<string> availableColors;

        private ColorCanvas colorCanvas;

        private ObservableCollection<string> lastColors;

        private string selectedColor;

        private RelayCommand<string> selectColorCommand;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Raises an event when the setter of property was called
        /// </summary>
        public string SelectedColor
        {
            get
            {
                return this.selectedColor;
            }
            set
            {
                // There is no equality check, so assigning the same string again still fires both
                // notifications; CurrentSelectedColorChangedEvent does its own check to avoid
                // that.
                this.selectedColor = value;
                this.SelectedColorChanged(value);
                this.RaisePropertyChanged("SelectedColor");
            }
        }



        public List<string> AvailableColors
        {
            get { return availableColors; }
            set { availableColors = value; }
        }



        public ColorCanvas ColorCanvas
        {
            get { return colorCanvas; }
            set { colorCanvas = value; }
        }

        public ObservableCollection<string> LastColors
        {
            get { return lastColors; }
            set
            {
                lastColors = value;
                this.RaisePropertyChanged("LastColors");
            }
        }



        private void LoadCommands()
        {
            // The command hands its string parameter straight to SelectColor, so a bound button
            // can pass a colour such as a LastColors entry.
            this.SelectColorCommand = new RelayCommand<string>(this.SelectColor);
        }

        public RelayCommand<string> SelectColorCommand
        {
            get { return selectColorCommand; }
            set { selectColorCommand = value; }
        }


        /// <summary>
        /// Saves the last selection to the ConfigManager
        /// </summary>
        public void OnClose()
        {
            // Add selected color to cache list if it is not null
            if (this.SelectedColor != null)
            {
                // Add to cache list (last selected list)
                ConfigColorPicker.I.AddToLastSelection(this.SelectedColor);

                // Save the current cached colors
                ConfigColorPicker.I.Save();

                this.savedColor = this.SelectedColor;
            }

            // Raised whether or not a colour was saved, so listeners see every close.
            this.Closing(this);
        }
        private void CreateCanvas()
        {
            this.ColorCanvas = new ColorCanvas();
            // The canvas reports only completed selections, and each one is routed through
            // CurrentSelectedColorChangedEvent.
            this.ColorCanvas.SelectingColorCompleted += this.CurrentSelectedColorChangedEvent;
        }


        private void CurrentSelectedColorChangedEvent()
        {
            // Provokes the setter on the first call
            var colorString = this.ColorCanvas.SelectedColor.ToString();
            // The string comparison keeps a repeat selection of the current colour from raising
            // SelectedColorChanged and PropertyChanged again.
            if (this.SelectedColor != colorString)
            {
                this.SelectedColor = colorString;
            }
        }


        private void SelectColor(string colorString)
        {
            // Provokes the setter
            this.SelectedColor = colorString;
        }


        #endregion Methods
    }
}
