/*
 * Wraps a StatPageItem model for the popup HUD editor. SetModel copies its bounds, display
 * options, border and hidden flag into child view models, and GetModel writes them back together
 * with the Content model. Dragging runs in a fixed order: OnDragStarted creates the drag observer
 * and opens an undo transaction, each OnDragDelta turns the thumb alignment into a DeltaSize and
 * applies it through Shift, which pushes an inverse operation, and OnDragCompleted closes the
 * transaction. Selection changes raise Selected or Unselected and notify an ancestor
 * EditorViewModel. The geometry helpers walk the Parent chain to find bounds relative to the root
 * and clip the visible size against ancestor items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatPageItemViewModel : ViewModelBase<StatPageItem>, IHasDisplayOptionsViewModel, ISelectable<StatPageItemViewModel>, IParent, IDragObserverViewModel, IMassCloneable, IHasIsDisplayOptionsHidden
    {
        #region Constructors

        /// <summary>
        /// Raised by the IsSelected setter only when the value changes from false to true, before
        /// the editor is notified.
        /// </summary>
        public event Action<StatPageItemViewModel> Selected;

        /// <summary>
        /// Raised only when IsSelected changes from true to false.
        /// </summary>
        public event Action<StatPageItemViewModel> Unselected;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(StatPageItem model)
        {
            // Bounds are rounded on load, and GetModelTemplate rounds them again on save.
            Bounds = new RectViewModel(model.Bounds.Rounded());
            // A null DisplayOptions on the model is replaced by a new default object, so the view
            // model always has options to edit. The marker flag still records whether the model
            // itself held non-default options.
            DisplayOptions = new DisplayOptionsViewModel(model.DisplayOptions ?? new Model.DisplayOptions());
            IsDisplayOptionsMarkerShown = model.DisplayOptions != null && !model.DisplayOptions.IsDefault();
            // The marker is recomputed whenever the display options change, so it keeps tracking
            // edits made after loading.
            DisplayOptions.Changed += () => { IsDisplayOptionsMarkerShown = !DisplayOptions.GetModel().IsDefault(); };
            Border = new BorderOptionsViewModel(model.Border);
            IsDisplayOptionsHidden = model.IsDisplayOptionsHidden;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override StatPageItem GetModel(StatPageItem model)
        {
            // Content must be set here, and its model must be a ProtoObject, or the cast throws.
            GetModelTemplate(model);
            model.Content = (ProtoObject)Content.GetModelBase();
            return model;
        }

        /// <summary>
        /// Writes every field except Content, which lets MassClone build a template item without
        /// copying the content.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StatPageItem GetModelTemplate(StatPageItem model)
        {
            model.Bounds = Bounds.GetModel().Rounded();
            model.DisplayOptions = DisplayOptions.GetModel();
            // Default display options are saved as null. This is the inverse of SetModel, which
            // turns a null into a default object.
            if (model.DisplayOptions.IsDefault())
            {
                model.DisplayOptions = null;
            }
            model.Border = Border.GetModel();
            model.IsDisplayOptionsHidden = IsDisplayOptionsHidden;
            return model;
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// IdInPage raises no PropertyChanged, unlike the other settable properties here.
        /// </summary>
        private Guid m_Id;
        public Guid IdInPage
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        private double m_MinWidth;

        public double MinWidth
        {
            get { return m_MinWidth; }
            set
            {
                m_MinWidth = value;
                this.RaisePropertyChanged("MinWidth");
            }
        }

        private double m_MinHeight;

        public double MinHeight
        {
            get { return m_MinHeight; }
            set
            {
                m_MinHeight = value;
                this.RaisePropertyChanged("MinHeight");
            }
        }

        private RectViewModel m_Bounds;

        public RectViewModel Bounds
        {
            get { return m_Bounds; }
            set
            {
                m_Bounds = value;
                this.RaisePropertyChanged("Bounds");
            }
        }

        private DisplayOptionsViewModel _displayOptions;

        public DisplayOptionsViewModel DisplayOptions
        {
            get { return _displayOptions; }
            set
            {
                _displayOptions = value;
                this.RaisePropertyChanged("DisplayOptions");
            }
        }

        private bool m_IsDisplayOptionsHidden;

        public bool IsDisplayOptionsHidden
        {
            get { return m_IsDisplayOptionsHidden; }
            set
            {
                m_IsDisplayOptionsHidden = value;
                this.RaisePropertyChanged("IsDisplayOptionsHidden");
            }
        }

        private ViewModelBase m_Content;

        public ViewModelBase Content
        {
            get { return m_Content; }
            set
            {
                // The new content gets this item as its Parent, which is what lets FindParent and
                // GetBoundsRelativeToRoot walk upward from the content. The previous content's
                // Parent is not touched.
                m_Content = value;
                if (value != null)
                {
                    value.Parent = this;
                }
                this.RaisePropertyChanged("Content");
            }
        }

        private bool m_IsSelected;

        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                // Events fire only on an actual change, but PropertyChanged is raised on every
                // assignment, even when the value is unchanged.
                var isChanged = m_IsSelected != value;

                m_IsSelected = value;

                if (isChanged)
                {
                    if (value)
                    {
                        if (this.Selected != null)
                        {
                            this.Selected(this);
                        }

                        // If no EditorViewModel ancestor is found, only the Selected event is
                        // raised.
                        var editorViewModel = this.FindParent<EditorViewModel>();
                        if (editorViewModel != null)
                        {
                            editorViewModel.OnItemInWorkingAreaSelected(Content);
                        }
                    } else
                    {
                        if (this.Unselected != null)
                        {
                            this.Unselected(this);
                        }
                    }
                }

                this.RaisePropertyChanged("IsSelected");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Select()
        {
            IsSelected = true;
        }

        private bool m_IsEdgeResizingAllowed;

        public bool IsEdgeResizingAllowed
        {
            get { return m_IsEdgeResizingAllowed; }
            set
            {
                m_IsEdgeResizingAllowed = value;
                this.RaisePropertyChanged("IsEdgeResizingAllowed");
            }
        }


        private bool m_IsDisplayOptionsMarkerShown;
        public bool IsDisplayOptionsMarkerShown
        {
            get { return m_IsDisplayOptionsMarkerShown; }
            set
            {
                m_IsDisplayOptionsMarkerShown = value;
                this.RaisePropertyChanged("IsDisplayOptionsMarkerShown");
            }
        }

        private BorderOptionsViewModel _border;

        public BorderOptionsViewModel Border
        {
            get { return _border; }
            set
            {
                _border = value;
                this.RaisePropertyChanged("Border");
            }
        }

        #endregion //Properties

        #region CopyPageItemCommand

        /// <summary>
        /// Copy
        /// </summary>
        private ICommand _copyPageItemCommand;

        /// <summary>
        /// The setter raises no PropertyChanged, so a binding that has already read the command
        /// will not see a later replacement.
        /// </summary>
        public ICommand CopyPageItemCommand
        {
            get { return _copyPageItemCommand; }
            set
            {
                _copyPageItemCommand = value;
            }
        }

        #endregion //CopyPageItemCommand

        #region IDragObserverViewModel

        /// <summary>
        /// Created anew by each OnDragStarted and null before the first one. OnDragDelta and
        /// OnDragCompleted dereference it, so they need a drag to have started.
        /// </summary>
        public IDragObserver DragObserver;
        /// <summary>
        /// Shared by Shift, SetBounds and the drag transaction, and passed on to the items that
        /// MassClone creates.
        /// </summary>
        public readonly UndoRedoManager UndoRedoManager;

        /// <summary>
        /// Lower limits for a plain move. OnDragDelta's fallback branch moves only when both the
        /// new X and the new Y are strictly greater than these.
        /// </summary>
        public double MinXPosition;
        public double MinYPosition;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnDragStarted(double actualWidth, double actualHeight)
        {
            DragObserver = new StatPageItemDragObserver(this);
            DragObserver.OnDragStarted();
            // Records the bounds as they were when the drag began.
            PreviewDragBounds = Bounds.GetModel();
            IsBoundsNan = false;
            // A NaN width or height is replaced by the rendered size so the resize arithmetic has
            // numbers to work with. IsBoundsNan makes OnDragCompleted restore NaN. Example: width
            // NaN and actualWidth 120 gives Bounds.Width 120 during the drag and NaN again
            // afterwards.
            if (double.IsNaN(Bounds.Width) || double.IsNaN(Bounds.Height))
            {
                IsBoundsNan = true;
                Bounds.Width = actualWidth;
                Bounds.Height = actualHeight;
            }
            // Every Shift pushed during the drag lands in this transaction, so a single undo
            // reverts the whole drag.
            PageItemTransaction = new UndoTransaction("");
            UndoRedoManager.StartTransaction(PageItemTransaction);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnDragCompleted()
        {
            DragObserver.OnDragCompleted();
            if (IsBoundsNan)
            {
                Bounds.Width = double.NaN;
                Bounds.Height = double.NaN;
            }
            UndoRedoManager.EndTransaction(PageItemTransaction);
        }

        protected Rect PreviewDragBounds;
        private UndoTransaction PageItemTransaction;
        protected bool IsBoundsNan;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDragDelta(double shiftX, double shiftY, HorizontalAlignment thumbHorizontalAlignment, VerticalAlignment thumbVerticalAlightment)
        {
            // DeltaSize takes offsets for X, Y, width and height. A top-edge thumb moves Y by
            // shiftY and shrinks the height by the same amount, so the bottom edge stays fixed.
            // Example: Y 10, height 50 and shiftY 5 give Y 15 and height 45, allowed only if 45 >=
            // MinHeight.
            DeltaSize delta = null;

            // Only the four edge thumbs check the minimum size here. Corner thumbs rely on the
            // clamping inside Shift.
            if (thumbHorizontalAlignment == HorizontalAlignment.Center && thumbVerticalAlightment == VerticalAlignment.Top)
            {
                if (Bounds.Height - shiftY >= MinHeight)
                {
                    delta = new DeltaSize(0, shiftY, 0, -shiftY);
                }
            } else if (thumbHorizontalAlignment == HorizontalAlignment.Left && thumbVerticalAlightment == VerticalAlignment.Top)
            {
                delta = new DeltaSize(shiftX, shiftY, -shiftX, -shiftY);
            }
            else if (thumbHorizontalAlignment == HorizontalAlignment.Right && thumbVerticalAlightment == VerticalAlignment.Top)
            {
                delta = new DeltaSize(0, shiftY, shiftX, -shiftY);
            }
            else if (thumbHorizontalAlignment == HorizontalAlignment.Left && thumbVerticalAlightment == VerticalAlignment.Center)
            {
                if (Bounds.Width - shiftX >= MinWidth)
                {
                    delta = new DeltaSize(shiftX, 0, -shiftX, 0);
                }
            }
            else if (thumbHorizontalAlignment == HorizontalAlignment.Right && thumbVerticalAlightment == VerticalAlignment.Center)
            {
                if (Bounds.Width + shiftX >= MinWidth)
                {
                    delta = new DeltaSize(0, 0, shiftX, 0);
                }
            }
            else if (thumbHorizontalAlignment == HorizontalAlignment.Left && thumbVerticalAlightment == VerticalAlignment.Bottom)
            {
                delta = new DeltaSize(shiftX, 0, -shiftX, shiftY);
            }
            else if (thumbHorizontalAlignment == HorizontalAlignment.Center && thumbVerticalAlightment == VerticalAlignment.Bottom)
            {
                if (Bounds.Height + shiftY >= MinHeight)
                {
                    delta = new DeltaSize(0, 0, 0, shiftY);
                }
            }
            else if (thumbHorizontalAlignment == HorizontalAlignment.Right && thumbVerticalAlightment == VerticalAlignment.Bottom)
            {
                delta = new DeltaSize(0, 0, shiftX, shiftY);
            }
            else
            {
                // Any other pairing of alignments, such as Center with Center, is treated as a
                // move rather than a resize.
                if (Bounds.X + shiftX > MinXPosition && Bounds.Y + shiftY > MinYPosition)
                {
                    delta = new DeltaSize(shiftX, shiftY, 0, 0);
                }
            }

            // A delta that is null or vetoed by CanShift changes nothing and does not notify the
            // drag observer.
            if (delta == null || !CanShift(delta)) return;
            Shift(delta);
            DragObserver.OnDragDelta();
        }

        /// <summary>
        /// Overridable veto on a proposed delta. The base class accepts every delta.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool CanShift(DeltaSize delta)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Shift(DeltaSize delta)
        {
            // The sizes are captured before the change so the undo action can substitute them when
            // the bounds are NaN at undo time.
            var curWidth = Bounds.Width;
            var curheight = Bounds.Height;
            // Undo applies the negated delta through Shift. A NaN width or height is first filled
            // with the captured size so the subtraction yields a number, and NaN is restored
            // afterwards.
            this.UndoRedoManager.Push(new UndoRedoOperation<StatPageItemViewModel>(pageitem =>
            {
                bool isWidthChanged = false;
                bool isHeightChanged = false;

                if (double.IsNaN(pageitem.Bounds.Width))
                {
                    pageitem.Bounds.Width = curWidth;
                    isWidthChanged = true;
                }

                if (double.IsNaN(pageitem.Bounds.Height))
                {
                    pageitem.Bounds.Height = curheight;
                    isHeightChanged = true;
                }

                this.Shift(delta.GetMultiplied(-1));

                if (isWidthChanged)
                {
                    pageitem.Bounds.Width = double.NaN;
                }

                if (isHeightChanged)
                {
                    pageitem.Bounds.Height = double.NaN;
                }

            }), this, "");
            Bounds.X += delta.X;
            Bounds.Y += delta.Y;
            Bounds.Width += delta.Width;
            Bounds.Height += delta.Height;
            // Width and height are clamped after the delta is added, and all four values are
            // rounded. Example: MinWidth 20, width 30 and a delta width of -15 give 15, which is
            // clamped to 20.
            Bounds.Width = Math.Max(Bounds.Width, MinWidth).RoundDeviation();
            Bounds.Height = Math.Max(Bounds.Height, MinHeight).RoundDeviation();
            Bounds.X = Bounds.X.RoundDeviation();
            Bounds.Y = Bounds.Y.RoundDeviation();
        }

        #endregion //IDragObserverViewModel

        #region Bounds

        /// <summary>
        /// Set new bounds with undo
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBounds(Rect bounds)
        {
            // The value from Bounds.GetModel is taken before Bounds.SetModel applies the new rect.
            // The pushed undo operation hands it back to SetBounds.
            var boundsBuf = Bounds.GetModel(bounds);
            this.UndoRedoManager.Push(new UndoRedoOperation<StatPageItemViewModel>(pageitem =>
            {
                pageitem.SetBounds(boundsBuf);
            }), this, "SetBounds");
            Bounds.SetModel(bounds);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<object> GetChildren()
        {
            // Yields Content even when it is null.
            yield return Content;
        }

        #endregion //Bounds

        #region FindElementMethods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Thickness GetGapBetweenContent()
        {
            // Popup content uses its non-working-area thickness; any other content gets a fixed 2
            // on every side, matching the +2 offset used in GetBoundsRelativeToRoot.
            if (Content is PopupViewModel)
            {
                return Content.Cast<PopupViewModel>().GetNonWorkingAreaThickness();
            }
            return new Thickness(2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rect GetBoundsRelativeToRoot()
        {
            Rect result = Bounds.GetModel();
            object parent = Parent;

            // Each ancestor item adds its X and Y plus 2, and each popup adds its left and top
            // non-working-area thickness. The walk stops at the first parent that is not
            // IHasParent. Example: own X 10 inside an item at X 30 gives 42.
            while (parent != null)
            {
                if (parent is StatPageItemViewModel)
                {
                    var transform = parent.Cast<StatPageItemViewModel>().Bounds;
                    result = result.Shift(transform.X + 2, transform.Y + 2);
                }
                if (parent is PopupViewModel)
                {
                    var scroll = parent.Cast<PopupViewModel>().GetNonWorkingAreaThickness();
                    result = result.Shift(scroll.Left, scroll.Top);
                }
                if (parent is IHasParent)
                {
                    parent = parent.Cast<IHasParent>().Parent;
                }
                else
                {
                    parent = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Calculates bounding rectangle size of PageItem. Returns empty rectangle if rendering area of this PageItem is empty (fully or partially)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rect GetVisibleBoundsRelativeToRoot()
        {
            // Combines the absolute position with the clipped size, or returns an empty rect when
            // nothing is visible.
            var rectAbs = GetBoundsRelativeToRoot();
            var rect = GetVisibleBounds();
            if (rect.IsDefault())
            {
                return default(Rect);
            }
            return new Rect(rectAbs.X, rectAbs.Y, rect.Width, rect.Height);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rect GetVisibleBounds()
        {
            // Bounds.X and Bounds.Y are treated as relative to the nearest ancestor item, whose
            // visible size is computed recursively. Example: parent visible width 100, X 80 and
            // width 50 give a visible width of 20. A hidden parent yields a zero-size rect, so the
            // width here is not positive and the result is empty.
            var parentElement = this.FindParent<StatPageItemViewModel>();
            if (parentElement != null)
            {
                var boundsParent = parentElement.GetVisibleBounds();
                var width = Math.Min(Bounds.Width, boundsParent.Width - Bounds.X);
                var height = Math.Min(Bounds.Height, boundsParent.Height - Bounds.Y);

                if (height > 0 && width > 0)
                {
                    return new Rect(Bounds.X, Bounds.Y, width, height);
                }
                return default(Rect);
            }
            else
            {
                // An item with no ancestor item is not clipped at all.
                return Bounds.GetModel();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasVisibleBounds()
        {
            // An empty default Rect marks the case where no part of the item is visible.
            return GetVisibleBounds() != default(Rect);
        }

        #endregion //FindElementMethods


        [MethodImpl(MethodImplOptions.NoInlining)]
        public ViewModelBase MassClone(MassCloneDialogResult dialogResult, object parent, MassCloneHelper massCloneHelper)
        {
            ViewModelBase content;

            // Content is cloned one of three ways: through its own MassClone, as a filter
            // container whose filter is also cloned, or as a plain proto copy.
            if (Content is IMassCloneable)
            {
                content = Content.Cast<IMassCloneable>().MassClone(dialogResult, null, massCloneHelper);
            }
            else if (Content is IFilterContainer)
            {
                // The copied model keeps the old FilterId until the helper's cloned filter
                // replaces it. If the filter cannot be found, the copy keeps pointing at the
                // original filter.
                content = EditorFactory.GetViewModel<object>(Content.GetModelBase().CloneByProto<object>(), UndoRedoManager, null);
                var filterContainer = (IFilterContainer)content;
                var filter = MultyEntityExtensions.GetFilter(filterContainer.FilterId);
                if (filter != null)
                {
                    filterContainer.FilterId = massCloneHelper.CloneFilter(filter, dialogResult).Id;
                }
            }
            else
            {
                content = EditorFactory.GetViewModel<object>(Content.GetModelBase().CloneByProto<object>(), UndoRedoManager, null);
            }
            // The template holds every field except Content and is copied through proto cloning,
            // so the new item shares no model object with this one.
            var pageItem = GetModelTemplate(new StatPageItem()).CloneByProto();
            // Display options are rewritten only when both dialog flags are set; otherwise the
            // copied options stay as they are.
            if (dialogResult.ApplyDisplayConditions && dialogResult.CloneByParameters)
            {
                massCloneHelper.SetDisplayOptions(pageItem.GetOrCreateDisplayOptions(), dialogResult);
            }
            // The clone gets the parent passed in. The content was cloned without one, so its
            // Parent is presumably set through the Content setter.
            return new StatPageItemViewModel(pageItem, content, UndoRedoManager, parent);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyToClipboard()
        {
            // Places a one-element list in the shared buffer, so pasting works with the same list
            // shape as a multi-item copy.
            ZenreVex.Common.Buffer.SetData(new List<StatPageItemViewModel>() { this });
        }
    }
}
