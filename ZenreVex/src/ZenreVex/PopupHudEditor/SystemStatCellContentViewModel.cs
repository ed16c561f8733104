/*
 * Abstract editor view model for a SystemStatCellContent, covering font options, color ranges,
 * coloring by another filter, alignment and popup assignment. SetModel copies model fields into
 * the properties and GetModel writes them back into the passed model. ColorRanges and
 * FilterToGetColor are built lazily from Model on first read. Subclasses supply Name, which also
 * serves as the ToString text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
	public abstract partial class SystemStatCellContentViewModel : ViewModelBase<SystemStatCellContent>, IHasTemplatableFontOptionsViewModel, IHasAlignment
	{
		public abstract string Name { get; }
		private readonly UndoRedoManager undoRedoManager;
		private TemplatableViewModel<FontOptions, FontOptionsViewModel> fontOptions;

		/// <summary>
		/// Falls back to FontOptions.Default when the model has no templatable font options, and
		/// again if building the view model throws InvalidOperationException.
		/// </summary>
		public override void SetModel(SystemStatCellContent model)
		{
			try
			{
				FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
					model?.TemplatableFontOptions ?? new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
					x => new FontOptionsViewModel(x), undoRedoManager);
			}
			catch (InvalidOperationException)
			{
				FontOptions = new TemplatableViewModel<FontOptions, FontOptionsViewModel>(
					new Templatable<FontOptions>(ZenreVex.Common.FontOptions.Default),
					x => new FontOptionsViewModel(x), undoRedoManager);
			}
			// Only ever sets the flag to true here; when the id is not a valid filter id the
			// current value is left as it is.
			if (model.ColorRangesDependancyId.IsValidEntityId<Filter>())
				IsColorDependsOnAnotherFilter = true;
			HorizontalAlignment = model.HorizontalAlignment;
			VerticalAlignment = model.VerticalAlignment;
			// Setting this to true makes the setter create AssignedPopupDialog from
			// Model.AssignedPopupId.
			IsPopupAssigned = model.IsPopupAssigned;
		}

		public override SystemStatCellContent GetModel(SystemStatCellContent model)
		{
			// An empty list is saved as null, so an empty editor list and no ranges produce the
			// same model.
			model.ColorRanges = ColorRanges?.GetModel() ?? Model.ColorRanges;
			if (model.ColorRanges == null || model.ColorRanges.Count == 0)
				model.ColorRanges = null;
			model.HorizontalAlignment = HorizontalAlignment;
			model.VerticalAlignment = VerticalAlignment;
			// With the flag on, the selected filter's Id is stored, or the default when nothing is
			// selected; with it off, the id is reset to 0.
			if (IsColorDependsOnAnotherFilter)
				model.ColorRangesDependancyId = FilterToGetColor?.GetModel()?.Id ?? default;
			else
				model.ColorRangesDependancyId = 0;

			// A popup counts as assigned only when the flag is on and the dialog holds a non-zero
			// id; otherwise AssignedPopupId is left untouched.
			model.IsPopupAssigned = IsPopupAssigned && (AssignedPopupDialog?.AssigenPopupId ?? 0) != 0;
			if (model.IsPopupAssigned)
				model.AssignedPopupId = AssignedPopupDialog?.AssigenPopupId ?? 0;
			model.TemplatableFontOptions = FontOptions.GetModelOrNull();
			return model;
		}

		public TemplatableViewModel<FontOptions, FontOptionsViewModel> FontOptions
		{
			get { return fontOptions; }
			set
			{ 
				fontOptions = value;
				RaisePropertyChanged(nameof(FontOptions));
			}
		}

		private ListViewModel<ColorRange, ColorRangeViewModel> colorRanges;
		public ListViewModel<ColorRange, ColorRangeViewModel> ColorRanges
		{
			get
			{
				// Created on first read from Model's ranges, or from an empty list when the model
				// has none.
				return colorRanges ?? (colorRanges = new ListViewModel<ColorRange, ColorRangeViewModel>(Model.ColorRanges?? new List<ColorRange>()));
			}
			set
			{
				colorRanges = value;
				RaisePropertyChanged(nameof(ColorRanges));
			}
		}

		private bool isColorDependsOnAnotherFilter;
		public bool IsColorDependsOnAnotherFilter
		{
			get { return isColorDependsOnAnotherFilter; }
			set
			{ 
				isColorDependsOnAnotherFilter = value;
				RaisePropertyChanged(nameof(IsColorDependsOnAnotherFilter));
			}
		}

		private SelectableMultiEntityViewModel<Filter> filterToGetColor;
		public SelectableMultiEntityViewModel<Filter> FilterToGetColor
		{
			get
			{
				// Created on first read from the filter that Model.ColorRangesDependancyId
				// resolves to.
				return filterToGetColor ?? (filterToGetColor = new SelectableMultiEntityViewModel<Filter>(Model.ColorRangesDependancyId.GetEntity<Filter>(), true));
			}
			set
			{
				filterToGetColor = value;
				RaisePropertyChanged(nameof(FilterToGetColor));
			}
		}

		private HorizontalAlignment horizontalAlignment;
		public HorizontalAlignment HorizontalAlignment
		{
			get { return horizontalAlignment; }
			set
			{ 
				horizontalAlignment = value;
				RaisePropertyChanged(nameof(HorizontalAlignment));
			}
		}

		private VerticalAlignment verticalAlignment;
		public VerticalAlignment VerticalAlignment
		{
			get { return verticalAlignment; }
			set
			{ 
				verticalAlignment = value;
				RaisePropertyChanged(nameof(VerticalAlignment));
			}
		}

		private bool isPopupAssigned;
		public bool IsPopupAssigned
		{
			get { return isPopupAssigned; }
			set
			{
				isPopupAssigned = value;
				// The dialog is created only the first time the flag turns on; turning it off
				// keeps the existing dialog and its id.
				if (value && AssignedPopupDialog == null)
					AssignedPopupDialog = new AssignedPopupDialogViewModel(Model.AssignedPopupId);
				RaisePropertyChanged(nameof(IsPopupAssigned));
			}
		}

		private AssignedPopupDialogViewModel assignedPopupDialog;
		public AssignedPopupDialogViewModel AssignedPopupDialog
		{
			get { return assignedPopupDialog; }
			set
			{ 
				assignedPopupDialog = value;
				RaisePropertyChanged(nameof(AssignedPopupDialog));
			}
		}

		/// <summary>
		/// Returns the subclass-supplied Name as the display text.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
