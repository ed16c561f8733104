/*
 * View model that exposes a TemplatedBackground's name and background color as bindable properties
 * and writes them back. SetModel fills Name, Background and the color picker's selection, and
 * GetModel copies Name and Background onto a given model. Changing Background to a different value
 * saves the entity at once through MultyEntityExtensions.SaveEntity, and SelectedColorChanged
 * routes a picker choice into that same setter. EnableEditMode switches IsInEditMode on.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    public class TemplatedBackgroundViewModel : ViewModelBase<TemplatedBackground>, IHasEditableMode
    {
        private string name;
        private string background;
        private bool isInEditMode;
        /// <summary>
        /// SetModel dereferences this picker, so it must be assigned before SetModel runs.
        /// </summary>
        private ColorPickerViewModel backgroundPicker;

        #region Overrides of ViewModelBase<TemplatedBackground>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(TemplatedBackground model)
        {
            Name = model.Name;
            // This goes through the saving setter, so loading a model whose color differs from the
            // current value also saves; the first load from a null background is one such case.
            Background = model.Background;
            // Background already holds this color, so a later SelectedColorChanged with the same
            // value finds no change and does not save again.
            BackgroundPicker.SelectedColor = model.Background;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override TemplatedBackground GetModel(TemplatedBackground model)
        {
            // Writes onto the caller's instance and returns that same object, not a copy.
            model.Background = Background;
            model.Name = Name;
            return model;
        }

        #endregion
        #region Name

        /// <summary>
        /// Sets and gets the Name property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public String Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return name; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        #endregion

        #region Background

        /// <summary>
        /// Sets and gets the Background property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public String Background
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return background; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The change is worked out before the field is overwritten. Setting "A" over "A"
                // skips the save but still raises PropertyChanged, while null to "A" saves.
                var changed = background != value;
                background = value;
                // The field is updated before the save, so GetModel builds the model from the new
                // color; the save also runs before listeners are notified.
                if (changed) MultyEntityExtensions.SaveEntity(GetModel());
                RaisePropertyChanged("Background");
            }
        }

        #endregion

        #region IsInEditMode

        /// <summary>
        /// Sets and gets the IsInEditMode property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsInEditMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isInEditMode; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isInEditMode = value;
                RaisePropertyChanged("IsInEditMode");
            }
        }

        #endregion

        #region BackgroundPicker

        /// <summary>
        /// Sets and gets the BackgroundPicker property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ColorPickerViewModel BackgroundPicker
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return backgroundPicker; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                backgroundPicker = value;
                RaisePropertyChanged("BackgroundPicker");
            }
        }

        #endregion

        #region EnableEditModeCommand
        ICommand enableEditModeCommand;

        /// <summary>
        /// Sets and gets the EnableEditModeCommand property.
        /// </summary>
        public ICommand EnableEditModeCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return enableEditModeCommand; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                enableEditModeCommand = value;
            }
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SelectedColorChanged(string customSelected)
        {
            // Goes through the property setter rather than the field, so a picker choice both
            // saves and notifies.
            Background = customSelected;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void EnableEditMode()
        {
            IsInEditMode = true;
        }
        #endregion
    }
}
