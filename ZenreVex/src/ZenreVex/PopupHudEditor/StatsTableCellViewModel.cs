/*
 * Keeps one table cell's editable state and copies it to and from a StatsTableCell model. SetModel
 * fills the bindable properties: grid position, spans, background, border, padding, content and
 * flags. GetModel writes them back into a model the caller passes in. Most editing methods first
 * push an inverse action onto the shared UndoRedoManager and then change the property, so one undo
 * puts the old value back. The cell also takes part in drag and drop of filters, badges,
 * expression stats and other cells. It works out its minimum size from its spans and padding, and
 * asks its ParentTable for actual sizes and bounds.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatsTableCellViewModel : ViewModelBase<StatsTableCell>, IFocusable<StatsTableCellViewModel>, IDropReceiver<Filter>, IDropReceiver<Badge>, IDropReceiver<ExpressionStat>, IHasDisplayOptionsViewModel, ISelectable<StatsTableCellViewModel>, IMultipleDragSource, IDropReceiver<StatsTableCellViewModel>, IHasIsDisplayOptionsHidden
    {
        /// <summary>
        /// Shared undo stack for this cell and the child view models it creates. SetModel passes it
        /// to the background, border and content it builds, so it must be assigned before SetModel
        /// runs.
        /// </summary>
        [CompareIgnore]
        public UndoRedoManager UndoRedoManager;
        public event Action<StatsTableCellViewModel> GotFocus;
        public event Action<StatsTableCellViewModel> LostFocus;
        public event Action<StatsTableCellViewModel> Unselected;
        public event Action<StatsTableCellViewModel> Selected;
        /// <summary>
        /// Raised by each of the three display-options handlers below, whether the change came from
        /// the options themselves or from a model update.
        /// </summary>
        public event Action<StatsTableCellViewModel> DisplayOptionsChanged;
        public event Action<StatsTableCellViewModel> IsHighLightedChanged;

        /// <summary>
        /// Minimum content size of one grid unit. SetMinWidth and SetBothMinDimensions write the
        /// width as the literal 25, which equals this constant.
        /// </summary>
        public const double MinContentWidth = 25d;
        public const double MinContentHeight = 19d;
        public bool IsHightlightedUntilMouseLeave;

        private int _column;
        private int _row;
        private int _columnSpan;
        private int _rowSpan;
        private bool _isFocused;
        private bool _isSelected;
        private bool _hasKeyboardFocus;
        /// <summary>
        /// Set only through the Content property, which also makes this cell the content's Parent.
        /// </summary>
        private ViewModelBase _content;
        private double _minWidth;
        private double _minHeight;
        private StatsTableViewModel _parentTable;
        private Thickness _padding;
        private Thickness _selectionBorderThickness;
        /// <summary>
        /// Stays null until the AlignmentDialog getter first runs. GetModel and GetStyle read this
        /// field directly so that they do not create the dialog.
        /// </summary>
        private AlignmentDialogViewModel _alignmentDialog;
        /// <summary>
        /// Lazily created by the DisplayOptions getter. Until then, GetModel falls back to the
        /// DisplayOptions stored on base.Model.
        /// </summary>
        private DisplayOptionsViewModel _displayOptions;
        private bool _isDisplayOptionsHidden;
        private bool _isDisplayOptionsMarkerShown;
        private double _actualWidth;
        private double _actualHeight;
        private bool _isHighLighted;
        private TemplatableViewModel<CellBackground, CellBackgroundViewModel> _background;
        private TemplatableViewModel<BorderOptions, BorderOptionsViewModel> _border;
        private Thickness _borderThickness;
        private bool _showOnlyOnHero;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(StatsTableCell model)
        {
            // Spans are set before Padding. Each span setter recomputes one minimum dimension with
            // the old padding, and then the Padding setter recomputes both with the model's
            // padding, so the final MinWidth and MinHeight match the model.
            Column = model.Column;
            Row = model.Row;
            ColumnSpan = model.ColumnSpan;
            RowSpan = model.RowSpan;

            // SetBackground also copies the model's BorderThickness.
            SetBackground(model);
            SetBorder(model);

            Padding = model.Padding.ToThickness();

            SetContent(model);

            IsDisplayOptionsHidden = model.IsDisplayOptionsHidden;
            ShowOnlyOnHero = model.ShowOnlyOnHero;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetContent(StatsTableCell model)
        {
            // A cell with no content gets an empty text content, so the factory always receives a
            // model object and the cell can still be edited.
            Content = EditorFactory.GetViewModel(model.Content ?? new TextCellContent(), UndoRedoManager, this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetBackground(StatsTableCell model)
        {
            // A background that is missing or reports itself invalid is replaced by
            // CellBackground.Default. An InvalidOperationException while building the view model
            // falls back to the same default.
            try
            {
                Background = new TemplatableViewModel<CellBackground, CellBackgroundViewModel>(
                    model.Background != null && model.Background.IsValid() ? model.Background : new Templatable<CellBackground>(CellBackground.Default),
                    x => new CellBackgroundViewModel(x), UndoRedoManager);
            }
            catch (InvalidOperationException)
            {
                Background = new TemplatableViewModel<CellBackground, CellBackgroundViewModel>(
                    new Templatable<CellBackground>(CellBackground.Default), x => new CellBackgroundViewModel(x), UndoRedoManager);
            }

            BorderThickness = model.BorderThickness.ToThickness();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetBorder(StatsTableCell model)
        {
            try
            {
                // Same fallback rules as the background: a missing, invalid or throwing border
                // becomes a fresh BorderOptions with default values.
                Border = new TemplatableViewModel<BorderOptions, BorderOptionsViewModel>(
                    model.Border != null && model.Border.IsValid() ? model.Border : new Templatable<BorderOptions>(new BorderOptions()),
                    x => new BorderOptionsViewModel(x), UndoRedoManager);
            }
            catch (InvalidOperationException)
            {
                Border = new TemplatableViewModel<BorderOptions, BorderOptionsViewModel>(
                    new Templatable<BorderOptions>(new BorderOptions()), x => new BorderOptionsViewModel(x), UndoRedoManager);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override StatsTableCell GetModel(StatsTableCell model)
        {
            // Fills the caller's model in place and returns that same instance. Callers such as
            // SetModelUndoable pass a clone of base.Model, so the stored model is not overwritten.
            model.Column = Column;
            model.Row = Row;
            model.RowSpan = RowSpan;
            model.ColumnSpan = ColumnSpan;

            model.Background = Background.GetModelOrNull();
            model.Border = Border.GetModelOrNull();
            model.BorderThickness = BorderThickness.ToSerializableThickness();
            model.Padding = Padding.ToSerializableThickness();

            model.Content = Content.GetModelBase() as ProtoObject;

            // When the alignment dialog was never opened, the model keeps whatever alignment it
            // already had.
            if (_alignmentDialog != null)
            {
                model.VerticalAlignment = _alignmentDialog.VerticalAlignment;
                model.HorizontalAlignment = _alignmentDialog.HorizontalAlignment;
            }

            // If the display options view model was never created, the object taken from
            // base.Model is the one updated and possibly nulled below.
            model.DisplayOptions = _displayOptions?.GetModel() ?? base.Model.DisplayOptions;

            // When the opportunities range is anything other than zero-to-infinity and the user
            // has not picked a filter by hand, the filter id follows the cell's content. For
            // example, a filter cell with FilterId 7 writes 7 here.
            if (model.DisplayOptions != null && !model.DisplayOptions.Opportunities.IsZeroToInf && !model.DisplayOptions.IsOpportunityFilterIdSetManually)
            {
                if (model.Content is IFilterContainer)
                    model.DisplayOptions.OpportuniesFilterId = ((IFilterContainer)model.Content).FilterId;
            }

            // Default options, or content that reports itself as default, are stored as null so
            // that such cells keep no display options in the saved model.
            if ((model.DisplayOptions != null && model.DisplayOptions.IsDefault())
                || (model.Content is IHasIsDefault && ((IHasIsDefault)model.Content).IsDefault()))
            {
                model.DisplayOptions = null;
            }

            model.IsDisplayOptionsHidden = IsDisplayOptionsHidden;
            model.ShowOnlyOnHero = ShowOnlyOnHero;

            return model;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitAlignmentDialog()
        {
            // Seeded from the model's stored alignment. The preview event fires before a change
            // and records the undo step. The changed event then applies the new alignment to the
            // content.
            _alignmentDialog = new AlignmentDialogViewModel(base.Model.VerticalAlignment, base.Model.HorizontalAlignment);
            _alignmentDialog.PreviewAlignmentChanged += AlignmentDialogPreviewAlignmentChanged;
            _alignmentDialog.AlignmentChanged += AlignmentDialogAlignmentChanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitDisplayOptions()
        {
            // A model without display options gets a new DisplayOptions instance. Changed is
            // subscribed with two handlers, and both raise DisplayOptionsChanged.
            _displayOptions = new DisplayOptionsViewModel(base.Model.DisplayOptions ?? new DisplayOptions());
            _displayOptions.Changed += DisplayOptions_Changed;
            _displayOptions.ModelUpdated += DisplayOptionsViewModel_ModelUpdated;
            _displayOptions.Changed += DisplayOptionsViewModel_OnChanged;
        }

        public int Column
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _column; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _column = value;
                // Raises PropertyChanged on every set, even when the value does not change.
                RaisePropertyChanged("Column");
            }
        }

        public int Row
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _row; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _row = value;
                RaisePropertyChanged("Row");
            }
        }

        public int ColumnSpan
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _columnSpan; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _columnSpan = value;
                // A column span change moves only MinWidth, using the current padding.
                SetMinWidth();
                RaisePropertyChanged("ColumnSpan");
            }
        }

        public int RowSpan
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _rowSpan; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _rowSpan = value;
                // A row span change moves only MinHeight.
                SetMinHeight();
                RaisePropertyChanged("RowSpan");
            }
        }

        public bool IsFocused
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isFocused; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Events and side effects run only on a real change, so setting the same value
                // twice raises nothing.
                if (_isFocused != value)
                {
                    _isFocused = value;
                    RaisePropertyChanged("IsFocused");
                    if (value)
                    {
                        GotFocus?.Invoke(this);

                        // A focused cell shows a 1-unit selection border. Reading DisplayOptions
                        // here creates its view model if it does not exist yet.
                        SelectionBorderThickness = new Thickness(1);
                        if (!DisplayOptions.GetModel().IsDefault())
                        {
                            IsDisplayOptionsMarkerShown = true;
                        }
                    }
                    else
                    {
                        // Keyboard focus is dropped before LostFocus is raised, so handlers
                        // already see HasKeyboardFocus as false.
                        HasKeyboardFocus = false;
                        LostFocus?.Invoke(this);
                        IsDisplayOptionsMarkerShown = false;
                        SelectionBorderThickness = new Thickness(0);
                    }
                }
            }
        }

        public bool IsSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isSelected; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // A repeated set returns at once, so Selected and Unselected fire only on
                // transitions.
                if (_isSelected == value) 
                    return;

                _isSelected = value;
                if (IsSelected)
                {
                    Selected?.Invoke(this);
                    // The enclosing EditorViewModel is found by walking Parent links. If there is
                    // none, only the Selected event fires.
                    EditorViewModel parent = ViewModelTreeHelper.FindParent<EditorViewModel>(this);
                    if (parent != null)
                    {
                        parent.OnItemInWorkingAreaSelected(this);
                    }
                }
                else
                {
                    Unselected?.Invoke(this);
                }
                // The display-options marker is hidden whenever the cell is not focused, both when
                // it becomes selected and when it is unselected.
                if (!IsFocused)
                {
                    IsDisplayOptionsMarkerShown = false;
                }
                RaisePropertyChanged("IsSelected");
            }
        }

        public bool HasKeyboardFocus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hasKeyboardFocus; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_hasKeyboardFocus != value)
                {
                    _hasKeyboardFocus = value;
                    RaisePropertyChanged("HasKeyboardFocus");
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Select()
        {
            IsSelected = true;
        }

        public ViewModelBase Content
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _content; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The content's Parent link is set before it is stored, so bindings that react to
                // Content already see this cell as its parent. A null value is stored without a
                // parent link.
                if (value != null)
                    value.Parent = this;
                _content = value;
                RaisePropertyChanged("Content");
            }
        }

        public double MinWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _minWidth; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _minWidth = value;
                RaisePropertyChanged("MinWidth");
            }
        }

        public double MinHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _minHeight; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _minHeight = value;
                RaisePropertyChanged("MinHeight");
            }
        }

        public StatsTableViewModel ParentTable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _parentTable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _parentTable = value;
                RaisePropertyChanged("ParentTable");
            }
        }

        public Thickness Padding
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _padding; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _padding = value;
                // Padding enters both minimum dimensions, so both are recomputed.
                SetBothMinDimensions();
                RaisePropertyChanged("Padding");
            }
        }

        public Thickness SelectionBorderThickness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _selectionBorderThickness; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _selectionBorderThickness = value;
                RaisePropertyChanged("SelectionBorderThickness");
            }
        }

        public AlignmentDialogViewModel AlignmentDialog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Created on first access. Read-only paths such as GetModel check _alignmentDialog
                // instead, to avoid creating a dialog as a side effect.
                if (_alignmentDialog == null)
                    InitAlignmentDialog();
                return _alignmentDialog;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // A dialog assigned here is stored as given. The preview and changed handlers are
                // attached only by InitAlignmentDialog.
                _alignmentDialog = value;
                RaisePropertyChanged("AlignmentDialog");
            }
        }

        public DisplayOptionsViewModel DisplayOptions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Created on first access from base.Model. IsFocused and the change handlers read
                // it, so it exists once the cell has been focused.
                if (_displayOptions == null)
                    InitDisplayOptions();
                return _displayOptions;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _displayOptions = value;
                RaisePropertyChanged("DisplayOptions");
            }
        }

        public bool IsDisplayOptionsHidden
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isDisplayOptionsHidden; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _isDisplayOptionsHidden = value;
                RaisePropertyChanged("IsDisplayOptionsHidden");
            }
        }

        public bool IsDisplayOptionsMarkerShown
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isDisplayOptionsMarkerShown; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _isDisplayOptionsMarkerShown = value;
                RaisePropertyChanged("IsDisplayOptionsMarkerShown");
            }
        }

        /// <summary>
        /// Layout size pushed in from the view. Undo tests ignore it, and it is never written to
        /// the model.
        /// </summary>
        [UndoRedoTestIgnore]
        public double ActualWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _actualWidth; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _actualWidth = value;
                RaisePropertyChanged("ActualWidth");
            }
        }

        [UndoRedoTestIgnore]
        public double ActualHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _actualHeight; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _actualHeight = value;
                RaisePropertyChanged("ActualHeight");
            }
        }

        public bool IsHighLighted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _isHighLighted; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Only real transitions raise PropertyChanged and then IsHighLightedChanged, in
                // that order.
                if (_isHighLighted == value)
                    return;

                _isHighLighted = value;
                RaisePropertyChanged("IsHighLighted");
                IsHighLightedChanged?.Invoke(this);
            }
        }

        public TemplatableViewModel<CellBackground, CellBackgroundViewModel> Background
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _background; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _background = value;
                RaisePropertyChanged("Background");
            }
        }

        public TemplatableViewModel<BorderOptions, BorderOptionsViewModel> Border
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _border; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _border = value;
                RaisePropertyChanged("Border");
            }
        }

        public Thickness BorderThickness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _borderThickness; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _borderThickness = value;
                RaisePropertyChanged("BorderThickness");
            }
        }

        public bool ShowOnlyOnHero
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _showOnlyOnHero; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _showOnlyOnHero = value;
                RaisePropertyChanged("ShowOnlyOnHero");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetBothMinDimensions()
        {
            // Minimum size is one grid unit per spanned track plus padding. For ColumnSpan 2 with
            // left padding 3 and right padding 4, MinWidth is 25*2+3+4 = 57. For RowSpan 1 with
            // top and bottom padding 2, MinHeight is 19+2+2 = 23.
            MinWidth = 25 * ColumnSpan + _padding.Left + _padding.Right;
            MinHeight = MinContentHeight * RowSpan + _padding.Top + _padding.Bottom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetMinWidth()
        {
            MinWidth = 25 * ColumnSpan + _padding.Left + _padding.Right;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetMinHeight()
        {
            MinHeight = MinContentHeight * RowSpan + _padding.Top + _padding.Bottom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetAlignmentUndoable()
        {
            // Called from the preview event, before the dialog changes, so these are the old
            // values. The pushed action realigns the dialog to them on undo.
            VerticalAlignment verticalAlignBuf = AlignmentDialog.VerticalAlignment;
            HorizontalAlignment horizontalAlignBuf = AlignmentDialog.HorizontalAlignment;
            UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
            {
                x.AlignmentDialog.Align(verticalAlignBuf, horizontalAlignBuf);
            }, this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Intersects(int column, int row, int columnSpan = 1, int rowSpan = 1)
        {
            // Multi-cell queries build rectangles in grid units, with column and row as X and Y
            // and the spans as width and height, and let OverlayedBy decide.
            if (columnSpan != 1 || rowSpan != 1)
                return new Rect(column, row, columnSpan, rowSpan).OverlayedBy(new Rect(Column, Row, ColumnSpan, RowSpan));
            // A single grid position is inside when it falls in the cell's inclusive range. A cell
            // at Column 2 with ColumnSpan 3 covers columns 2 to 4, so column 4 matches and column
            // 5 does not.
            if (Column <= column && column <= Column + ColumnSpan - 1 && Row <= row)
            {
                return row <= Row + RowSpan - 1;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IncrementColumnSpan(int delta)
        {
            // The inverse change is pushed before the span changes. For delta 2 on a span of 1,
            // the span becomes 3, and undo calls this method with -2, which restores 1 and pushes
            // its own opposite action.
            UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
            {
                x.IncrementColumnSpan(-delta);
            }, this);
            ColumnSpan += delta;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IncrementRowSpan(int delta)
        {
            UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
            {
                x.IncrementRowSpan(-delta);
            }, this);
            RowSpan += delta;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsInRectangle(int minColumn, int minRow, int maxColumn, int maxRow)
        {
            // Only the cell's top-left position is tested against the inclusive bounds; its spans
            // are ignored.
            if (minColumn > Column || Column > maxColumn)
                return false;
            if (minRow > Row)
                return false;
            return Row <= maxRow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetColumnSpan(int columnSpan)
        {
            // The span is captured before the change so the pushed action can restore it.
            int buf = _columnSpan;
            UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
            {
                SetColumnSpan(buf);
            }, this);
            ColumnSpan = columnSpan;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRownSpan(int rowSpan)
        {
            // Same pattern as SetColumnSpan: capture the old row span, push its restore, then
            // apply the new value.
            int buf = _rowSpan;
            UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
            {
                x.SetRownSpan(buf);
            }, this);
            RowSpan = rowSpan;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEmpty()
        {
            // Only text content can count as empty, when its text is null, empty or whitespace.
            // Any other content type makes the cell non-empty.
            if (Content == null)
                return true;

            return Content is TextCellContentViewModel && string.IsNullOrWhiteSpace((Content as TextCellContentViewModel).Text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CellStyle GetStyle()
        {
            CellStyle result = new CellStyle();

            if (Content is IHasTemplatableFontOptionsViewModel)
            {
                // Font options are copied by proto clone, so a style taken from this cell does not
                // share state with its content.
                result.FontOptions = ((Content as IHasTemplatableFontOptionsViewModel).FontOptions.GetModel()).CloneByProto<Templatable<FontOptions>>();
            }

            // The dialog's alignment is used when it exists, and the stored model's alignment
            // otherwise, so a style can be read without creating the dialog.
            result.VerticalAlignment = _alignmentDialog?.VerticalAlignment ?? base.Model.VerticalAlignment;
            result.HorizontalAlignment = _alignmentDialog?.HorizontalAlignment ?? base.Model.HorizontalAlignment;
            result.Background = Background.GetModel().CloneByProto();

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasStyle()
        {
            // True when the content has font options or an alignment.
            return Content is IHasFontOptionsViewModel || Content is IHasAlignment;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyStyle(CellStyle style)
        {
            // The cell's current style is captured before anything changes, so undo reapplies the
            // old style through this same method.
            CellStyle styleBuf = GetStyle();
            UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
            {
                x.ApplyStyle(styleBuf);
            }, this);
            // Fonts are applied only when the style carries them and the content can hold them.
            // Alignment and background are always applied, and applying alignment creates the
            // dialog if needed.
            if (style.FontOptions != null && Content is IHasTemplatableFontOptionsViewModel)
            {
                Content.Cast<IHasTemplatableFontOptionsViewModel>().FontOptions.SetModel(style.FontOptions);
            }
            AlignmentDialog.Align(style.VerticalAlignment, style.HorizontalAlignment);
            Background.SetModel(style.Background);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTextContent(string text)
        {
            // The new text content is built with useUndo, and the replacement goes through the
            // undoable SetContent below.
            SetContent(new TextCellContentViewModel(new TextCellContent(text), UndoRedoManager, this, useUndo: true));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetContent(ViewModelBase content)
        {
            // The previous content, which may be null, is pushed so undo puts it back. The new
            // content must not be null, because its Parent is assigned again after the setter.
            ViewModelBase contentBuf = Content;
            UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
            {
                x.SetContent(contentBuf);
            }, this);
            Content = content;
            content.Parent = this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetAlignment(HorizontalAlignment horizontal, VerticalAlignment vertical)
        {
            // Only content that has its own alignment is changed. Otherwise nothing is changed and
            // no undo step is pushed. The undo entry carries a fixed name, "Cell.SetAlignment".
            if (Content is IHasAlignment)
            {
                IHasAlignment hasAlignment = Content.Cast<IHasAlignment>();
                HorizontalAlignment horizontalBuf = hasAlignment.HorizontalAlignment;
                VerticalAlignment verticalBuf = hasAlignment.VerticalAlignment;
                UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
                {
                    x.SetAlignment(horizontalBuf, verticalBuf);
                }, this, "Cell.SetAlignment");
                hasAlignment.HorizontalAlignment = horizontal;
                hasAlignment.VerticalAlignment = vertical;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetActualSizeToDefault()
        {
            // Needs ParentTable. The size is the combined actual size of the spanned columns or
            // rows, but never less than the cell's minimum. For example, columns totalling 40 with
            // a MinWidth of 57 give 57.
            ActualWidth = Math.Max(MinWidth, ParentTable.GetColumnsActualWidth(Column, ColumnSpan));
            ActualHeight = Math.Max(MinHeight, ParentTable.GetRowsActualHeight(Row, RowSpan));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rect GetMinResizingContainerBounds()
        {
            // The bounds are in the cell's own coordinates. The negative offsets place the origin
            // at the table's top-left. The size is the width of the first spanned column and the
            // height of the first spanned row, the least the cell may shrink to.
            Rect cellBounds = ParentTable.GetCellBounds(this);
            return new Rect(-cellBounds.X, -cellBounds.Y, ParentTable.GetColumnActualWidth(Column), ParentTable.GetRowActualHeight(Row));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rect GetMaxResizingContainerBounds()
        {
            // The bounds start where the last spanned column and row begin, relative to the cell,
            // and reach the table's far edges. A cell at X 100 in a 300-wide table gets a width of
            // 200.
            Rect cellBounds = ParentTable.GetCellBounds(this);
            return new Rect(cellBounds.Width - ParentTable.GetColumnActualWidth(Column + ColumnSpan - 1), cellBounds.Height - ParentTable.GetRowActualHeight(Row + RowSpan - 1), ParentTable.ActualWidth - cellBounds.X, ParentTable.ActualHeight - cellBounds.Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPadding(Thickness padding)
        {
            // The old padding is captured for the named "SetCellPadding" undo entry before the
            // setter recomputes the minimum sizes.
            Thickness paddingBuf = Padding;
            UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
            {
                SetPadding(paddingBuf);
            }, this, "SetCellPadding");
            Padding = padding;
        }

        public override string ToString()
        {
            // Produces text such as "2,3 : " followed by the content's text, or "null" when there
            // is no content.
            return $"{Column},{Row} : {Content?.ToString() ?? "null"}";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetDragData()
        {
            // Empty cells return null, so they offer nothing to drag.
            return IsEmpty() ? null : this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBorder(Thickness borderThicknes, BorderOptions customBorderOptions, Template<BorderOptions> template)
        {
            // The transaction groups the thickness change and the border option change, so they
            // undo as one step once the using block ends.
            using (new UndoTransaction(UndoRedoManager))
            {
                SetBorderThickness(borderThicknes);
                Border.SetValuesUndoable(customBorderOptions, template);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBorderThickness(Thickness borderThickness)
        {
            Thickness borderThicknessBuf = BorderThickness;
            UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
            {
                x.SetBorderThickness(borderThicknessBuf);
            }, this);
            BorderThickness = borderThickness;
        }

        public void UpdateBorder(BorderOptions borderOptions)
        {
            // Each edge keeps or loses its border according to whether its current width is above
            // zero. The edges are then rebuilt and scaled by the options' EdgeValue.
            BorderThickness = ThicknessHelper.Create(BorderThickness.Left > 0, BorderThickness.Top > 0, BorderThickness.Right > 0, BorderThickness.Bottom > 0).Multiply(borderOptions.EdgeValue);
        }

        public bool ContainsMultiEntity()
        {
            return Content is IMultiEntityContainer;
        }

        public int GetFilterId()
        {
            // Zero means the content holds no filter. GetDragDatas and OnDragOver(Filter) rely on
            // this value.
            if (Content is IMultiEntityContainer<Filter>)
            {
                return Content.Cast<IMultiEntityContainer<Filter>>().EntityId;
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetModelUndoable(StatsTableCell model)
        {
            // The snapshot is taken from a clone of base.Model filled with the live state and
            // cloned again, so later edits cannot change it. SetModel then rebuilds everything
            // without pushing separate undo steps for each part.
            StatsTableCell modelBuf = GetModel(base.Model.CloneByProto()).CloneByProto();
            UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
            {
                x.SetModelUndoable(modelBuf);
            }, this, "StatsTableCell.SetModelUndoable");
            SetModel(model);
        }

        public bool IsWide()
        {
            return ColumnSpan > 1 || RowSpan > 1;
        }

        public List<object> GetDragDatas()
        {
            // The list holds the cell itself when it is not empty, and the filter entity when its
            // content holds one, so a drag can carry either or both.
            List<object> list = new List<object>();
            if (!IsEmpty())
                list.Add(this);
            int filterId = GetFilterId();
            if (filterId != 0)
                list.Add(MultyEntityExtensions.GetEntity<Filter>(filterId));
            return list;
        }

        public bool OnDragOver(Filter filter)
        {
            // A filter is refused when it is null, has id 0, or is the filter the cell already
            // shows. Dropping the same filter would change nothing.
            if (filter == null || filter.Id == 0 || filter.Id == GetFilterId())
            {
                return false;
            }
            return OnMultiEntityDragOver(filter);
        }

        public bool OnDragOver(Badge badge)
        {
            ViewModelBase content = Content;
            // Dropping is refused only when the content is a badge with the same id as the dragged
            // one.
            if (content is BadgeCellContentViewModel)
            {
                int entityId = (content as BadgeCellContentViewModel).EntityId;
                int? id = badge?.Id;
                if (entityId == id && id.HasValue)
                    return false;
            }
            return OnMultiEntityDragOver(badge);
        }

        public bool OnDragOver(ExpressionStat expressionStat)
        {
            ViewModelBase content = Content;
            // Same rule as for badges: an expression stat already shown in this cell is refused.
            if (content is ExpressionStatCellContentViewModel)
            {
                int entityId = (content as ExpressionStatCellContentViewModel).EntityId;
                int? id = expressionStat?.Id;
                if (entityId == id && id.HasValue)
                    return false;
            }
            return OnMultiEntityDragOver(expressionStat);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnDragOver(StatsTableCellViewModel cell)
        {
            // The cell is highlighted, after the table clears every other highlight, even when the
            // drop will be refused.
            if (!IsHighLighted)
            {
                ParentTable.UnhighlightAllCells();
                IsHighLighted = true;
            }
            // Cells can be exchanged only between different cells with identical column and row
            // spans.
            return this != cell && cell.ColumnSpan == ColumnSpan && cell.RowSpan == RowSpan;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnMultiEntityDragOver(MultiEntity entity)
        {
            // Any entity that reaches this point is accepted. The only side effect is moving the
            // highlight to this cell.
            if (!IsHighLighted)
            {
                ParentTable.UnhighlightAllCells();
                IsHighLighted = true;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Receive(Badge badge)
        {
            // The highlight is cleared before the content is replaced through the undoable
            // SetContent.
            IsHighLighted = false;

            SetContent(new BadgeCellContentViewModel(new BadgeCellContent(badge), true, this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AlignmentDialogPreviewAlignmentChanged(AlignmentDialogViewModel o, AlignmentDialogChangedEventArgs e)
        {
            SetAlignmentUndoable();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AlignmentDialogAlignmentChanged(AlignmentDialogViewModel o, AlignmentDialogChangedEventArgs e)
        {
            SetAlignment(e.HorizontalAlignment, e.VerticalAlignment);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisplayOptions_Changed()
        {
            // Changes made while the options are loading a model are ignored here.
            // DisplayOptionsViewModel_ModelUpdated has no such check.
            if (DisplayOptions.IsSettingModel)
                return;

            DisplayOptionsChanged?.Invoke(this);
            // The marker shows only for a focused cell whose options differ from the default.
            IsDisplayOptionsMarkerShown = (!DisplayOptions.GetModel().IsDefault() && IsFocused);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisplayOptionsViewModel_ModelUpdated()
        {
            DisplayOptionsChanged?.Invoke(this);
            IsDisplayOptionsMarkerShown = (!DisplayOptions.GetModel().IsDefault() && IsFocused);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisplayOptionsViewModel_OnChanged()
        {
            DisplayOptionsChanged?.Invoke(this);
            // Besides focus, the marker also shows when this is the only selected cell in the
            // table.
            IsDisplayOptionsMarkerShown = (!DisplayOptions.GetModel().IsDefault() && (IsFocused || (IsSelected && this.ParentTable.SelectedCells.Count == 1)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Receive(ExpressionStat expressionStat)
        {
            // Same steps as the other Receive methods: clear the highlight, then replace the
            // content through the undoable SetContent.
            IsHighLighted = false;

            SetContent(new ExpressionStatCellContentViewModel(new StatCellContent<ExpressionStat>(expressionStat), UndoRedoManager, this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Receive(Filter filter)
        {
            IsHighLighted = false;

            SetContent(new FilterCellContentViewModel(new StatCellContent<Filter>(filter), UndoRedoManager, this));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Receive(StatsTableCellViewModel cell)
        {
            // The same checks as OnDragOver(cell) are repeated, so a drop that skipped that check
            // still cannot copy onto itself or onto a cell with different spans.
            if(cell == this || (cell.ColumnSpan != ColumnSpan || cell.RowSpan != RowSpan))
                return;

            IsHighLighted = false;
            // The source cell's live state is cloned and moved to this cell's position. This
            // cell's own state is snapshotted before anything changes.
            StatsTableCell statsTableCell = cell.GetModel(cell.Model.CloneByProto()).CloneByProto();
            statsTableCell.Column = Column;
            statsTableCell.Row = Row;
            StatsTableCell modelBuf = GetModel(base.Model.CloneByProto()).CloneByProto();
            // A single transaction covers the snapshot restore and the alignment step, so the
            // whole copy undoes at once. The private SetContent(StatsTableCell) used here pushes
            // no undo of its own, and the snapshot covers it.
            using (var undoMerger = new UndoTransaction(UndoRedoManager))
            {
                UndoRedoManager.Push(delegate (StatsTableCellViewModel x)
                {
                    x.SetModelUndoable(modelBuf);
                }, this, "StatsTableCell.SetModelUndoableReceiveCell");
                // The background is copied only when the source has one; otherwise this cell keeps
                // its own. Spans, padding and border are not copied.
                if (statsTableCell.Background != null)
                {
                    Background.SetModel(statsTableCell.Background);
                    Background.Model = statsTableCell.Background;
                }
                this.SetContent(statsTableCell);
                this.IsDisplayOptionsHidden = statsTableCell.IsDisplayOptionsHidden;

                SetAlignment(statsTableCell.HorizontalAlignment, statsTableCell.VerticalAlignment);
            }
        }
    }
}
