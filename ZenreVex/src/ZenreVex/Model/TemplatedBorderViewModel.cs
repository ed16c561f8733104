/*
 * Bindable view of a TemplatedBorder that holds its name and a nested BorderOptionsViewModel.
 * SetModel wraps the model's options in a new nested view model. The BorderOptions setter
 * subscribes to that view model, so any property change inside it saves the entity through
 * MultyEntityExtensions.SaveEntity. GetModel copies Name and the nested options model back onto a
 * given model. A change to Name alone does not trigger a save.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    public class TemplatedBorderViewModel : ViewModelBase<TemplatedBorder>, IHasEditableMode
    {
        private string name;
        private BorderOptionsViewModel borderOptions;
        private bool isInEditMode;

        #region Overrides of ViewModelBase<TemplatedBorder>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(TemplatedBorder model)
        {
            Name = model.Name;
            // Each call builds a fresh options view model, and assigning it through the setter
            // attaches the save handler to it.
            BorderOptions = new BorderOptionsViewModel(model.BorderOptions);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override TemplatedBorder GetModel(TemplatedBorder model)
        {
            model.Name = Name;
            // BorderOptions must be non-null here, so SetModel or the setter must have run first.
            model.BorderOptions = BorderOptions.GetModel();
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
            get
            {
                return name;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        #endregion
        #region BorderOptions

        /// <summary>
        /// Sets and gets the BorderOptions property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public BorderOptionsViewModel BorderOptions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return borderOptions;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                borderOptions = value;
                // The handler is attached through the getter after the assignment, so a null value
                // throws here.
                BorderOptions.PropertyChanged += OnColorOptionsChanged;
                RaisePropertyChanged("BorderOptions");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnColorOptionsChanged(
            object sender, PropertyChangedEventArgs e)
        {
            // Saves the whole entity on every property change of the options, whichever property
            // changed; editing one option causes one save.
            MultyEntityExtensions.SaveEntity(GetModel());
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
            get
            {
                return isInEditMode;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isInEditMode = value;
                RaisePropertyChanged("IsInEditMode");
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
            get
            {
                return enableEditModeCommand;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                enableEditModeCommand = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void EnableEditMode()
        {
            // Only ever sets the flag to true; this method never sets it back to false.
            IsInEditMode = true;
        }

        #endregion
    }
}
