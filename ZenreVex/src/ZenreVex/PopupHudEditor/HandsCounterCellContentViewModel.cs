/*
 * Backs a hands-counter cell that is tied to one filter, with its own alignment and font options.
 * SetModel resolves the filter's name and builds the font options view model. GetModel writes the
 * filter id, alignments and font options back. The clone and edit commands go through
 * MultiEntityCellContentHelper<Filter>, and FilterId is an alias of EntityId.
 */
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class HandsCounterCellContentViewModel : ViewModelBase<HandsCounterCellContent>, IFilterContainer, IMultiEntityCellContent, IMultiEntityContainer<Filter>, IHasTemplatableFontOptionsViewModel, IHasAlignment
    {
        /// <summary>
        /// SetModel reads this when it builds FontOptions, so assign it first. Changing it later
        /// does not reach a FontOptions view model that already exists.
        /// </summary>
        private Common.UndoRedo.Zenmenia.UndoRedoManager undoRedoManagerField;
        private int entityIdField;
        private string nameField;
        private VerticalAlignment verticalAlignmentField;
        private HorizontalAlignment horizontalAlignmentField;
        private TemplatableViewModel<FontOptions, FontOptionsViewModel> fontOptionsField;

        public Common.UndoRedo.Zenmenia.UndoRedoManager UndoRedoManager
        {
            get { return undoRedoManagerField; }
            set { undoRedoManagerField = value; }
        }

        public override void SetModel(HandsCounterCellContent model)
        {
            // When the filter id no longer resolves, the name shown is "not found" and the id is
            // still kept.
            Name = model.FilterId.GetFilter()?.Name ?? "not found";
            EntityId = model.FilterId;
            VerticalAlignment = model.VerticalAlignment;
            HorizontalAlignment = model.HorizontalAlignment;
            // Stored font options are used only when they exist and pass IsValid. Otherwise a new
            // Templatable wrapping FontOptions.Default is used.
            FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(model?.TemplatableFontOptions?.IsValid() ?? false ? model.TemplatableFontOptions : new Templatable<FontOptions>(Common.FontOptions.Default), x => new FontOptionsViewModel(x), UndoRedoManager);
        }

        public override HandsCounterCellContent GetModel(HandsCounterCellContent model)
        {
            model.FilterId = FilterId;
            model.VerticalAlignment = VerticalAlignment;
            model.HorizontalAlignment = HorizontalAlignment;
            model.TemplatableFontOptions = FontOptions.GetModelOrNull();
            return model;
        }

        public int FilterId
        {
            get { return EntityId; }
            set { EntityId = value; }
        }

        public object CloneExecute()
        {
            return new MultiEntityCellContentHelper<Filter>().CloneExecute(EntityId);
        }

        /// <summary>
        /// On success the cell switches to the copy's id and name. When the filter is missing it
        /// returns null and leaves the cell unchanged.
        /// </summary>
        public object CloneAndReplaceExecute()
        {
            var newFilter = new MultiEntityCellContentHelper<Filter>().CloneExecute(EntityId);

            if (newFilter != null)
            {
                EntityId = newFilter.Id;
                Name = newFilter.Name;
            }

            return newFilter;
        }

        public void EditExecute()
        {
            new MultiEntityCellContentHelper<Filter>().EditExecute(EntityId);
        }

        /// <summary>
        /// Unlike the other properties, this setter raises no change notification, so bindings to
        /// EntityId or FilterId are not refreshed.
        /// </summary>
        public int EntityId
        {
            get { return entityIdField; }
            set { entityIdField = value; }
        }

        public string Name
        {
            get { return nameField; }
            set { nameField = value; RaisePropertyChanged("Name"); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return verticalAlignmentField; }
            set { verticalAlignmentField = value; RaisePropertyChanged("VerticalAlignment"); }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignmentField; }
            set { horizontalAlignmentField = value; RaisePropertyChanged("HorizontalAlignment"); }
        }

        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
        {
            get { return fontOptionsField; }
            set { fontOptionsField = value; RaisePropertyChanged("FontOptions"); }
        }
    }
}
