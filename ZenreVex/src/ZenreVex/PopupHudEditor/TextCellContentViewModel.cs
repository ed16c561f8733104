/*
 * Mirrors a TextCellContent model as bindable properties for the popup HUD editor. SetModel loads
 * text, font options, alignments and the popup flag. Color ranges and the color filter are built
 * lazily from Model the first time they are read. GetModel writes everything back into a given or
 * new model. Text edits push an undo closure that restores the previous string, except while
 * SetModel is loading.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class TextCellContentViewModel : ViewModelBase<TextCellContent>, IHasTemplatableFontOptionsViewModel, IHasAlignment
    {
        private readonly UndoRedoManager undoRedoManager = null;

        /// <summary>
        /// Is true only during SetModel, so loading the model's text is not recorded as an undoable
        /// edit.
        /// </summary>
        private bool initializing;
        private string text;
        private TemplatableViewModel<FontOptions, FontOptionsViewModel> fontOptions;
        private ListViewModel<ColorRange, ColorRangeViewModel> colorRanges;
        private SelectableMultiEntityViewModel<Filter> filterToGetColors;
        private VerticalAlignment verticalAlignment;
        private HorizontalAlignment horizontalAlignment;
        private bool isPopupAssigned;
        private AssignedPopupDialogViewModel assignedPopupDialog;
        private string editableCharBuf;
        private bool isInEditMode;

        public override void SetModel(TextCellContent model)
        {
            // This must be set before Text is assigned, because the Text setter checks it.
            initializing = true;

            Text = model?.Text;
            try
            {
                // Uses the model's font options only when they exist and IsValid returns true; a
                // null model or invalid options fall back to the default options.
                FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(model?.TemplatableFontOptions?.IsValid() == true ? model.TemplatableFontOptions : new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default), x => new FontOptionsViewModel(x), undoRedoManager);
            }
            catch (InvalidOperationException)
            {
                // If building the view model from the model's options throws
                // InvalidOperationException, the editor still gets default font options.
                FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default), x => new FontOptionsViewModel(x), undoRedoManager);
            }
            // With a null model, the alignments and popup flag keep whatever values they already
            // had.
            if (model != null)
            {
                HorizontalAlignment = model.HorizontalAlignment;
                VerticalAlignment = model.VerticalAlignment;
                // Setting this to true creates the popup dialog view model from
                // Model.AssignedPopupId if none exists yet.
                IsPopupAssigned = model.IsPopupAssigned;
            }
            initializing = false;
        }

        public override TextCellContent GetModel(TextCellContent model)
        {
            if (model == null)
                model = new TextCellContent();

            model.Text = Text;
            model.ColorRanges = ColorRanges?.GetModel();
            if (model.ColorRanges?.Count == 0)  //it means that we created empty list just because object are not null, so we assigned it to null
                model.ColorRanges = null;
            // If no filter is selected, or the selected filter yields no model, 0 is stored.
            model.ColorRangesDependancyId = FilterToGetColors?.GetModel()?.Id ?? 0;

            // A popup counts as assigned only if the flag is set and a nonzero id was chosen. For
            // example, if the flag is true but the dialog id is 0, false is stored and
            // AssignedPopupId is left as it was on the passed model.
            model.IsPopupAssigned = IsPopupAssigned && (AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
            if (model.IsPopupAssigned)
            {
                model.AssignedPopupId = AssignedPopupDialog?.AssigenPopupId ?? 0;
            }
            model.TemplatableFontOptions = FontOptions.GetModelOrNull();

            model.VerticalAlignment = VerticalAlignment;
            model.HorizontalAlignment = HorizontalAlignment;
            return model;
        }

        public string Text
        {
            get { return text; }
            set
            {
                // Recording happens only for a real change, outside loading, and when an undo
                // manager is present.
                if (!initializing && text != value && undoRedoManager != null)
                {
                    // Copies the old value before it is overwritten, so the undo closure restores
                    // it. For example, an edit from "a" to "ab" pushes an action that sets Text
                    // back to "a".
                    string textBuf = text;
                    undoRedoManager.Push<TextCellContentViewModel>(x => x.Text = textBuf, this, "");
                }

                text = value;
                RaisePropertyChanged("Text");
            }
        }

        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
        {
            get { return fontOptions; }
            set
            {
                fontOptions = value;
                RaisePropertyChanged("FontOptions");
            }
        }

        public ListViewModel<ColorRange, ColorRangeViewModel> ColorRanges
        {
            get
            {
                // The list is created on first access from Model.ColorRanges, or from an empty
                // list when the model has none. GetModel then turns an empty result back into
                // null.
                if (colorRanges == null)
                    colorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(Model.ColorRanges ?? new List<ColorRange>());

                return colorRanges;
            }
            set
            {
                colorRanges = value;
                RaisePropertyChanged("ColorRanges");
            }
        }

        public SelectableMultiEntityViewModel<Filter> FilterToGetColors
        {
            get
            {
                // The filter is created on first access from the entity whose id is
                // Model.ColorRangesDependancyId.
                if (filterToGetColors == null)
                    filterToGetColors = new SelectableMultiEntityViewModel<Filter>(Model.ColorRangesDependancyId.GetEntity<Filter>(), true);

                return filterToGetColors;
            }
            set
            {
                filterToGetColors = value;
                RaisePropertyChanged("FilterToGetColors");
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return verticalAlignment; }
            set
            {
                verticalAlignment = value;
                RaisePropertyChanged("VerticalAlignment");
            }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set
            {
                horizontalAlignment = value;
                RaisePropertyChanged("HorizontalAlignment");
            }
        }


        public bool IsPopupAssigned
        {
            get { return isPopupAssigned; }
            set
            {
                isPopupAssigned = value;

                // Setting the flag to false keeps the existing dialog, so a later true reuses the
                // previously chosen popup.
                if (value)
                {
                    if (AssignedPopupDialog == null)
                    {
                        AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);
                    }
                }

                RaisePropertyChanged("IsPopupAssigned");
            }
        }

        public AssignedPopupDialogViewModel AssignedPopupDialog
        {
            get { return assignedPopupDialog; }
            set
            {
                assignedPopupDialog = value;
                RaisePropertyChanged("AssignedPopupDialog");
            }
        }

        public string EditableCharBuf
        {
            get { return editableCharBuf; }
            set { editableCharBuf = value; }
        }

        public bool IsInEditMode
        {
            get { return isInEditMode; }
            set
            {
                // PropertyChanged is raised only when the value actually changes.
                if (value != isInEditMode)
                {
                    isInEditMode = value;

                    RaisePropertyChanged("IsInEditMode");
                }
            }
        }


        public override string ToString()
        {
            // Returns the literal "null" when there is no text, so displays never receive a null
            // string.
            return Text ?? "null";
        }
    }
}
