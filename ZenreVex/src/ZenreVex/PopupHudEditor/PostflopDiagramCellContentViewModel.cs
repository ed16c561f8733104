/*
 * View model for a postflop diagram placed inside a stats table cell. SetModel copies the model's
 * settings into bindable properties, and GetModel writes them back; each setter raises
 * PropertyChanged. A drag resize runs in order: OnDragStarted seeds the bounds, OnDragDelta clamps
 * them to the parent cell's limits and turns them into a margin, and OnDragCompleted resets inside
 * an undo transaction. Dropping a Filter, or a cell that holds filters, goes through SetFilter,
 * which pushes an undo operation that restores the previous filter.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using System.Windows;

namespace ZenreVex.PopupHudEditor
{
    using ZenreVex.Common;
    using System;
    using System.Windows;

    public partial class PostflopDiagramCellContentViewModel :
      ViewModelBase<PostflopDiagramCellContent>, IDragObserverViewModel, IResizableCellContent, IFilterContainer, IDropReceiver<Filter>,
      IDropReceiver<StatsTableCellViewModel>
    {
        /// <summary>
        /// SetFilter and SetParentCell push their inverse operations here, and OnDragCompleted
        /// opens a transaction on it.
        /// </summary>
        private readonly UndoRedoManager UndoRedo;

        private StatsTableCellViewModel _parentCell;
        public StatsTableCellViewModel ParentCell
        {
            get { return this._parentCell; }
            set { this._parentCell = value; }
        }

        /// <summary>
        /// Told about each stage of a drag (start, every delta, completion) so it can react outside
        /// this content.
        /// </summary>
        private readonly IDragObserver _dragObserver;

        /// <summary>
        /// FilterId goes first so its setter also fills FilterName. If the model has both
        /// ShowPercents and ShowHandsCount true, the later ShowHandsCount assignment clears
        /// ShowPercents, so the view model ends with only ShowHandsCount true.
        /// </summary>
        public override void SetModel(PostflopDiagramCellContent model)
        {
            FilterId = model.FilterId;
            IsVertical = model.IsVertical;
            ShowPercents = model.ShowPercents;
            ShowHandsCount = model.ShowHandsCount;
            ShowWeakHandsPercent = model.ShowWeakHandsPercent;
            IndicatorsHasEqualSizes = model.IndicatorsHasEqualSizes;
            DivideValuesByWtsd = model.DivideValuesByWtsd;
        }

        /// <summary>
        /// Writes into the instance passed in and returns that same instance. Layout-only values
        /// such as ContainerMargin and the bounds rectangles are not written.
        /// </summary>
        public override PostflopDiagramCellContent GetModel(PostflopDiagramCellContent model)
        {
            model.IsVertical = IsVertical;
            model.ShowPercents = ShowPercents;
            model.ShowHandsCount = ShowHandsCount;
            model.ShowWeakHandsPercent = ShowWeakHandsPercent;
            model.IndicatorsHasEqualSizes = IndicatorsHasEqualSizes;
            model.DivideValuesByWtsd = DivideValuesByWtsd;
            model.FilterId = FilterId;
            return model;
        }

        private int _FilterId;
        public int FilterId
        {
            get { return this._FilterId; }
            set
            {
                this._FilterId = value;
                // If the lookup yields null, FilterName becomes null through the null-conditional
                // access instead of throwing.
                Filter lFilter = value.GetEntity<Filter>();

                this.FilterName = lFilter?.Name;
                RaisePropertyChanged("FilterId");
            }
        }

        private Thickness _containerMargin;
        /// <summary>
        /// Margin that places the content inside its parent cell. OnDragDelta derives it from
        /// ResizingContainerBounds, and the other drag handlers reset it to zero.
        /// </summary>
        [CompareIgnore]
        public Thickness ContainerMargin
        {
            get { return this._containerMargin; }
            set { this._containerMargin = value;RaisePropertyChanged("ContainerMargin");}
        }

        /// <summary>
        /// Rectangle of the content in the parent cell's coordinates while resizing. It starts at
        /// origin (0,0) with the rendered size in OnDragStarted.
        /// </summary>
        private RectViewModel _resizingContainerBounds;
        [CompareIgnore]
        public RectViewModel ResizingContainerBounds
        {
            get { return this._resizingContainerBounds; }
            set { this._resizingContainerBounds = value; RaisePropertyChanged("ResizingContainerBounds");}
        }

        /// <summary>
        /// Only reset here, to an empty rectangle, when a drag completes.
        /// </summary>
        private RectViewModel _highlightingRectBounds;
        [CompareIgnore]
        public RectViewModel HighlightingRectBounds
        {
            get { return this._highlightingRectBounds; }
            set { this._highlightingRectBounds = value;RaisePropertyChanged("HighlightingRectBounds");}
        }

        /// <summary>
        /// The previous parent is captured in a local before overwriting, so the undo callback
        /// restores that cell rather than whatever ParentCell holds when undo runs.
        /// </summary>
        public void SetParentCell(StatsTableCellViewModel cell)
        {
            var buf = ParentCell;
            UndoRedo.Push(new UndoRedoOperation<PostflopDiagramCellContentViewModel>(x => x.SetParentCell(buf)), this, "");

            ParentCell = cell;
        }

        private bool _isVertical;
        public bool IsVertical
        {
            get => this._isVertical;
            set { this._isVertical = value;RaisePropertyChanged("IsVertical"); }
        }

        private bool _showPercents;
        public bool ShowPercents
        {
            get => this._showPercents;
            set 
            { 
                this._showPercents = value;
                // Setting true clears ShowHandsCount, which raises its own notification first.
                // Setting false leaves the other flag alone, so both can be false.
                if (value)
                    ShowHandsCount = false;
                RaisePropertyChanged("ShowPercents");
            }
        }

        private bool _showHandsCount;
        public bool ShowHandsCount
        {
            get => this._showHandsCount;
            set
            {
                this._showHandsCount = value;
                // Mirror of ShowPercents: the two flags are never both true after a setter runs.
                if (value)
                    ShowPercents = false;

                RaisePropertyChanged("ShowHandsCount");
            }
        }

        private bool _showWeakHandsPercent;
        public bool ShowWeakHandsPercent
        {
            get => this._showWeakHandsPercent;
            set { this._showWeakHandsPercent = value;RaisePropertyChanged("ShowWeakHandsPercent"); }
        }

        private bool _indicatorsHasEqualSizes;
        public bool IndicatorsHasEqualSizes
        {
            get => this._indicatorsHasEqualSizes;
            set { this._indicatorsHasEqualSizes = value;RaisePropertyChanged("IndicatorsHasEqualSizes"); }
        }

        private bool _divideValuesByWtsd;
        public bool DivideValuesByWtsd
        {
            get => this._divideValuesByWtsd;
            set { this._divideValuesByWtsd = value;RaisePropertyChanged("DivideValuesByWtsd"); }
        }

        private string _filterName;
        public string FilterName
        {
            get => this._filterName;
            set { this._filterName = value;RaisePropertyChanged("FilterName");}
        }

        /// <summary>
        /// Clears the margin and seeds the bounds with the content's current rendered size at the
        /// origin, so the first delta is applied to the real size.
        /// </summary>
        public void OnDragStarted(double actualWidth, double actualHeight)
        {
            _dragObserver.OnDragStarted();

            ContainerMargin = new Thickness();

            ResizingContainerBounds = new RectViewModel(new Rect(0, 0, actualWidth, actualHeight));
        }

        public void OnDragCompleted()
        {
            // The using block disposes the transaction even if the observer throws. The observer
            // call and both resets run inside it under one name.
            using (new UndoTransaction(UndoRedo, "PostlopDiagram.OnDragCompleted"))
            {
                _dragObserver.OnDragCompleted();

                ContainerMargin = new Thickness();

                // A zero-sized rectangle at the origin removes any highlight shown during the
                // drag.
                HighlightingRectBounds = new RectViewModel(new Rect(0, 0, 0, 0));
            }

        }

        public void OnDragDelta(double shiftX, double shiftY, HorizontalAlignment thumbHorizontalAlignment,
          VerticalAlignment thumbVerticalAlightment)
        {
            // Thumbs stretched along either axis are ignored; only thumbs with a definite
            // horizontal and vertical alignment resize.
            if (thumbHorizontalAlignment == HorizontalAlignment.Stretch)
            {
                return;
            }
            if (thumbVerticalAlightment == VerticalAlignment.Stretch)
            {
                return;
            }

            var lDeltaSize = ResizingHelper.GetShiftDeltaSize(shiftX, shiftY, thumbHorizontalAlignment, thumbVerticalAlightment);

            var lMinResizingContainerBounds = ParentCell.GetMinResizingContainerBounds();
            var lMaxResizingContainerBounds = ParentCell.GetMaxResizingContainerBounds();

            // Width and height are floored at 0 before clamping, because WPF's Rect throws on
            // negative sizes.
            var lNewResizingContainerBoundsBuf = new Rect(
              ResizingContainerBounds.X + lDeltaSize.X,
              ResizingContainerBounds.Y + lDeltaSize.Y,
              Math.Max(0, ResizingContainerBounds.Width + lDeltaSize.Width),
              Math.Max(0, ResizingContainerBounds.Height + lDeltaSize.Height));

            // Each component is clamped on its own into the parent cell's min/max bounds, with Max
            // applied first and Min last, so max wins if min exceeds it. Example: min X 0, max X
            // 50, proposed X -10 gives Max(0,-10)=0, then Min(50,0)=0.
            ResizingContainerBounds = new RectViewModel(new Rect(
              Math.Min(lMaxResizingContainerBounds.X, Math.Max(lMinResizingContainerBounds.X, lNewResizingContainerBoundsBuf.X)),
              Math.Min(lMaxResizingContainerBounds.Y, Math.Max(lMinResizingContainerBounds.Y, lNewResizingContainerBoundsBuf.Y)),
              Math.Min(lMaxResizingContainerBounds.Width, Math.Max(lMinResizingContainerBounds.Width, lNewResizingContainerBoundsBuf.Width)),
              Math.Min(lMaxResizingContainerBounds.Height, Math.Max(lMinResizingContainerBounds.Height, lNewResizingContainerBoundsBuf.Height))));

            // Left/top are the bounds origin, and right/bottom are what remains of the parent
            // cell. Example: parent width 200, X 20, Width 100 gives left 20 and right
            // 200-20-100=80.
            ContainerMargin = new Thickness(
              ResizingContainerBounds.X,
              ResizingContainerBounds.Y,
              -ResizingContainerBounds.X - ResizingContainerBounds.Width + ParentCell.ActualWidth,
              -ResizingContainerBounds.Y - ResizingContainerBounds.Height + ParentCell.ActualHeight);

            // The observer is notified only after bounds and margin are updated.
            _dragObserver.OnDragDelta();
        }

        /// <summary>
        /// The undo operation captures the old id and resolves it back to a Filter when undo runs.
        /// A null filter sets FilterId to 0. FilterName is set twice: first by the FilterId
        /// setter's lookup, then from the passed object, whose Name wins.
        /// </summary>
        public void SetFilter(Filter filter)
        {
            var filterIdBuf = FilterId;
            UndoRedo.Push(new UndoRedoOperation<PostflopDiagramCellContentViewModel>(x => x.SetFilter(filterIdBuf.GetEntity<Filter>())), this, "PostflopDiagram.SetFilter");

            FilterId = filter?.Id ?? 0;
            FilterName = filter?.Name;
        }

        /// <summary>
        /// Clears highlights on the parent table and always accepts a dragged Filter.
        /// </summary>
        public bool OnDragOver(Filter obj)
        {
            ParentCell.ParentTable.UnhighlightAllCells();
            return true;
        }

        public void Receive(Filter filter)
        {
            SetFilter(filter);
        }

        /// <summary>
        /// Accepts a dragged cell only when its content implements
        /// IMultiEntityContainer&lt;Filter&gt;.
        /// </summary>
        public bool OnDragOver(StatsTableCellViewModel cell)
        {
            ParentCell.ParentTable.UnhighlightAllCells();
            return cell.Content is IMultiEntityContainer<Filter>;
        }

        /// <summary>
        /// Resolves the dragged cell's filter id and applies it through SetFilter, so the change is
        /// undoable.
        /// </summary>
        public void Receive(StatsTableCellViewModel cell)
        {
            SetFilter(cell.GetFilterId().GetEntity<Filter>());
        }
    }
}
