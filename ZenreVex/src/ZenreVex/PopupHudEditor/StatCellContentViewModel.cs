/*
 * Wraps a StatCellContent<T> in an editable view model whose properties raise change
 * notifications. SetModel copies the stored values into these properties. It looks up the entity's
 * name, builds the font options with a fallback to the default, and inverts the model's "DoNot"
 * flags. GetModel writes the values back into a given model, turning empty color ranges into null
 * and zeroing ids whose feature is switched off. ColorRanges and FilterToGetColor are built from
 * Model the first time they are read. The clone and edit commands hand the current EntityId to
 * MultiEntityCellContentHelper<T>.
 */
namespace ZenreVex.PopupHudEditor
{
    using global::Common;
    using ZenreVex.Common;
    using ZenreVex.Common.UndoRedo.Zenmenia;
    using ZenreVex.Model;
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;

    public class StatCellContentViewModel<T> : ViewModelBase<StatCellContent<T>>, IHasAlignment, IMultiEntityContainer<T>, IMultiEntityContainer, IMultiEntityCellContent, IHasCloneExecute, IHasCloneAndReplaceExecute, IHasEditExecute, IHasTemplatableFontOptionsViewModel where T: MultiEntity
    {
        private readonly UndoRedoManager undoRedoManager;
        private string name;
        private TemplatableViewModel<FontOptions, FontOptionsViewModel> fontOptions;
        private ListViewModel<ColorRange, ColorRangeViewModel> colorRanges;
        private bool isColorDependsOnAnotherFilter;
        private SelectableMultiEntityViewModel<Filter> filterToGetColor;
        private bool showVsHeroInScopes;
        private bool substituteByVsHero;
        private HorizontalAlignment horizontalAlignment;
        private VerticalAlignment verticalAlignment;
        private bool isPopupAssigned;
        private AssignedPopupDialogViewModel assignedPopupDialog;
        private int entityId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatCellContentViewModel(StatCellContent<T> model, UndoRedoManager undoRedoManager, object parent) : base(model, false, parent)
        {
            // The undo/redo manager must be set before SetModel runs, because SetModel passes it
            // to the font options view model.
            this.undoRedoManager = undoRedoManager;
            this.SetModel(model);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(StatCellContent<T> model)
        {
            // If no entity of type T matches the id, Name becomes "not found", but EntityId is
            // still copied unchanged.
            this.Name = model.EntityId.GetEntity<T>()?.Name ?? "not found";
            this.EntityId = model.EntityId;
            // If building the font options from the model throws InvalidOperationException, the
            // code falls back to default font options with the same factory and undo/redo manager.
            try
            {
                this.FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(model?.TemplatableFontOptions ?? new ZenreVex.Model.Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default), (x => new FontOptionsViewModel(x)), this.undoRedoManager);
            }
            catch (InvalidOperationException)
            {
                this.FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(new ZenreVex.Model.Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default), (x => new FontOptionsViewModel(x)), this.undoRedoManager);
            }

            // This flag is only switched on here. When the dependency id is not a valid Filter id,
            // the current value is left as is.
            if (model.ColorRangesDependancyId.IsValidEntityId<Filter>())
                this.IsColorDependsOnAnotherFilter = true;

            // The model stores these two settings as negated flags. They are inverted here, and
            // inverted back in GetModel.
            this.ShowVsHeroInScopes = !model.DoNotShowVsHeroStatInScopes;
            this.SubstituteByVsHero = !model.DoNotSubstituteByVsHeroStat;
            this.HorizontalAlignment = model.HorizontalAlignment;
            this.VerticalAlignment = model.VerticalAlignment;
            // Setting this to true also creates the assigned popup dialog from
            // Model.AssignedPopupId, if no dialog exists yet.
            this.IsPopupAssigned = model.IsPopupAssigned;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override StatCellContent<T> GetModel(StatCellContent<T> model)
        {
            model.EntityId = this.EntityId;
            // Reading ColorRanges creates its list view model on first use, built from
            // Model.ColorRanges or from an empty list. Model.ColorRanges is used only if the list
            // view model returns null.
            model.ColorRanges = this.ColorRanges?.GetModel() ?? this.Model.ColorRanges;
            // An empty list is saved as null. For example, if the user removes every range,
            // ColorRanges becomes null, not a list with zero items.
            if(model.ColorRanges != null && model.ColorRanges.Count == 0)
                model.ColorRanges = null;
            model.DoNotShowVsHeroStatInScopes = !this.ShowVsHeroInScopes;
            model.DoNotSubstituteByVsHeroStat = !this.SubstituteByVsHero;
            model.HorizontalAlignment = this.HorizontalAlignment;
            model.VerticalAlignment = this.VerticalAlignment;
            // With the flag off, the dependency id is 0. With the flag on but no filter model
            // available, it is also 0.
            if(this.IsColorDependsOnAnotherFilter)
                model.ColorRangesDependancyId = this.FilterToGetColor?.GetModel()?.Id ?? 0;
            else
                model.ColorRangesDependancyId = 0;
            // A popup stays assigned only if the dialog holds a nonzero id. For example,
            // IsPopupAssigned true with AssigenPopupId 0 saves false and leaves AssignedPopupId
            // untouched.
            model.IsPopupAssigned = this.IsPopupAssigned && (this.AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
            if(model.IsPopupAssigned)
                model.AssignedPopupId = this.AssignedPopupDialog?.AssigenPopupId ?? 0;
            model.TemplatableFontOptions = this.FontOptions.GetModelOrNull();
            return model;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return name;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.name = value;
                this.RaisePropertyChanged(nameof(Name));
            }
        }

        public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return fontOptions;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.fontOptions = value;
                this.RaisePropertyChanged(nameof(FontOptions));
            }
        }

        public ListViewModel<ColorRange, ColorRangeViewModel> ColorRanges
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.colorRanges == null)
                    this.colorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(this.Model.ColorRanges ?? new System.Collections.Generic.List<ColorRange>());

                return colorRanges;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.colorRanges = value;
                this.RaisePropertyChanged(nameof(ColorRanges));
            }
        }

        public bool IsColorDependsOnAnotherFilter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isColorDependsOnAnotherFilter;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.isColorDependsOnAnotherFilter = value;
                this.RaisePropertyChanged(nameof(IsColorDependsOnAnotherFilter));
            }
        }

        public SelectableMultiEntityViewModel<Filter> FilterToGetColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.filterToGetColor == null)
                    this.filterToGetColor = new SelectableMultiEntityViewModel<Filter>(this.Model.ColorRangesDependancyId.GetEntity<Filter>(), true);

                return filterToGetColor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.filterToGetColor = value;
                this.RaisePropertyChanged(nameof(FilterToGetColor));
            }
        }

        public bool ShowVsHeroInScopes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return showVsHeroInScopes;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.showVsHeroInScopes = value;
                this.RaisePropertyChanged(nameof(ShowVsHeroInScopes));
            }
        }

        public bool SubstituteByVsHero
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return substituteByVsHero;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.substituteByVsHero = value;
                this.RaisePropertyChanged(nameof(SubstituteByVsHero));
            }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return horizontalAlignment;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.horizontalAlignment = value;
                this.RaisePropertyChanged(nameof(HorizontalAlignment));
            }
        }

        public VerticalAlignment VerticalAlignment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return verticalAlignment;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.verticalAlignment = value;
                this.RaisePropertyChanged(nameof(VerticalAlignment));
            }
        }

        public bool IsPopupAssigned
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isPopupAssigned;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.isPopupAssigned = value;
                // The dialog is created once and kept when the flag is later cleared. GetModel
                // ignores it while IsPopupAssigned is false.
                if (value && this.AssignedPopupDialog == null)
                    this.AssignedPopupDialog = new AssignedPopupDialogViewModel(this.Model.AssignedPopupId);
                this.RaisePropertyChanged(nameof(IsPopupAssigned));
            }
        }

        public AssignedPopupDialogViewModel AssignedPopupDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return assignedPopupDialog;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.assignedPopupDialog = value;
                this.RaisePropertyChanged(nameof(AssignedPopupDialog));
            }
        }

        public int EntityId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return entityId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.entityId = value;
                this.RaisePropertyChanged(nameof(EntityId));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object CloneExecute()
        {
            // The helper's clone result is returned, and this content keeps pointing at its
            // current entity.
            return new MultiEntityCellContentHelper<T>().CloneExecute(this.EntityId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object CloneAndReplaceExecute()
        {
            // When the clone succeeds, this content is repointed to the new entity's id and name.
            // When the helper returns null, nothing changes and null is returned.
            var newEntity = new MultiEntityCellContentHelper<T>().CloneExecute(this.EntityId);
            if (newEntity != null)
            {
                this.EntityId = newEntity.Id;
                this.Name = newEntity.Name;
            }

            return newEntity;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EditExecute()
        {
            // Editing is done on whichever entity EntityId currently refers to, including a clone
            // set by CloneAndReplaceExecute.
            new MultiEntityCellContentHelper<T>().EditExecute(this.EntityId);
        }
    }
}
