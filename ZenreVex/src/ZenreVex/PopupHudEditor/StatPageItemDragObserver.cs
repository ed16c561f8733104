/*
 * Tracks a stat page item while it is dragged, so it can be dropped into another stat page shown
 * by a popup item. OnDragStarted records the item's enclosing page item, the outermost stat page,
 * the popup items that can receive it, and its own descendants. Each OnDragDelta uses those lists
 * to pick the stat page under the item's center and set WantsReceiveItem only on that page.
 * OnDragCompleted clamps the item into the chosen page and moves it there. The calls must come in
 * that order, because the later ones read fields set by the earlier ones. Any exception is logged
 * and the drag step does nothing more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.PopupHudEditor
{
    public partial class StatPageItemDragObserver : IDragObserver
    {
        private readonly StatPageItemViewModel mDragedItem;
        private List<object> mDragedItemChildren;

        private StatPageViewModel mParentStatPage;
        private List<StatPageItemViewModel> mParentStatPages;
        private StatPageItemViewModel mParentStatPageItem;
        /// <summary>
        /// Stat page currently chosen as the drop target; null means the drop changes nothing.
        /// </summary>
        private StatPageViewModel mParentStatPageItemHoverStatPage;
        /// <summary>
        /// Stat page that held the enclosing page item when the drag began, used as the fallback
        /// target.
        /// </summary>
        private StatPageViewModel mParentStatPageItemStartStatPage;
        private StatPageViewModel mStartStatPage;

        public void OnDragCompleted()
        {
            try
            {
                if (mParentStatPageItemHoverStatPage != null)
                {
                    StatPageItemViewModel statPageItemViewModel = ViewModelTreeHelper.FindParent<StatPageItemViewModel>(mParentStatPageItemHoverStatPage);
                    // Target area is the enclosing page item's root bounds, shifted by its content
                    // gap. With no enclosing item the area is unbounded, so only the 2-pixel
                    // minimum applies.
                    Rect bounds = statPageItemViewModel != null ? GeometryExtensions.Shift(statPageItemViewModel.GetBoundsRelativeToRoot(), statPageItemViewModel.GetGapBetweenContent().Left, statPageItemViewModel.GetGapBetweenContent().Top) : new Rect(0, 0, double.PositiveInfinity, double.PositiveInfinity);

                    Rect curr = mDragedItem.GetBoundsRelativeToRoot();
                    // Position is made relative to the target, at least 2. Example: curr.X 150,
                    // bounds.X 100 gives x 50. With a width of 200 and an item width of 40, 90 is
                    // within 190, so x stays 50; an x of 170 becomes 150.
                    double x = Math.Max(2, curr.X - bounds.X);
                    double y = Math.Max(2, curr.Y - bounds.Y);
                    if(x + curr.Width > bounds.Width - 10)
                    {
                        x = bounds.Width - curr.Width - 10;
                    }
                    if(y + curr.Height > bounds.Height - 10)
                    {
                        y = bounds.Height - curr.Height - 10;
                    }

                    // The right and bottom clamps can go below 2 when the item is wider than the
                    // target, so the minimum is applied again.
                    mDragedItem.SetBounds(new Rect(Math.Max(2, x), Math.Max(2, y), curr.Width, curr.Height));
                    // If the parent is not a StatPageViewModel this is null, and the next line
                    // throws into the catch, leaving the item unmoved.
                    StatPageViewModel parentStatPage = mDragedItem.Parent as StatPageViewModel;
                    // Removal and insertion share one undo transaction, so a single undo restores
                    // the item to its old page.
                    using (new UndoTransaction(parentStatPage.UndoRedoManager, ""))
                    {
                        parentStatPage.RemoveItem(mDragedItem);
                        mParentStatPageItemHoverStatPage.AddItem(mDragedItem, true).IsSelected = true;
                    }
                    // Clears the drop highlight once the move is done.
                    mParentStatPageItemHoverStatPage.WantsReceiveItem = false;
                }
            }
            catch (Exception e)
            {
                LogSessions.Editor.LogExceptionUnique("in StatPageItemDragObserver.OnDragCompleted", e, null, Level.Warning);
            }
        }

        public void OnDragStarted()
        {
            try
            {
                // First StatPageItemViewModel found among the item's parents; null when the item
                // is not nested in one.
                mParentStatPageItem = mDragedItem.GetAllParents().OfType<StatPageItemViewModel>().FirstOrDefault();
                if (mParentStatPageItem != null)
                {
                    mParentStatPageItemStartStatPage = mParentStatPageItem.GetAllParents().OfType<StatPageViewModel>().FirstOrDefault();
                }
                // Last() takes the final StatPageViewModel among the parents and throws if there
                // is none, which aborts setup through the catch.
                mStartStatPage = mDragedItem.GetAllParents().OfType<StatPageViewModel>().Last();
                // Candidates are popup items with a selected page. Reversing the list means the
                // loop in OnDragDelta, which stops at the first match, tries items from the end of
                // GetAllItems first.
                mParentStatPages = mStartStatPage.GetAllItems().Where(x => x.Content is PopupViewModel && x.Content.Cast<PopupViewModel>().SelectedStatPage != null).ToList();
                mParentStatPages.Reverse();

                // Snapshot of descendants so the item can't be dropped into itself or its own
                // children.
                mDragedItemChildren = mDragedItem.GetAllChildren().ToList();
            }
            catch (Exception e)
            {
                LogSessions.Editor.LogExceptionUnique("in StatPageItemDragObserver.OnDragStarted", e, null, Level.Warning);
            }
        }

        public void OnDragDelta()
        {
            try
            {
                Point dragedItemCenter = mDragedItem.GetBoundsRelativeToRoot().Center();

                // Reset on every move; the target is only set when a candidate or the fallback
                // matches below.
                mParentStatPageItemHoverStatPage = null;

                // Excludes the dragged item, its current enclosing item and its descendants as
                // targets.
                foreach (StatPageItemViewModel item in mParentStatPages.Where(x => x != mDragedItem && x != mParentStatPageItem && !mDragedItemChildren.Contains(x)))
                {
                    Rect visibleBounds = item.GetVisibleBoundsRelativeToRoot();
                    PopupViewModel popup = item.Content.Cast<PopupViewModel>();
                    if (!visibleBounds.Contains(dragedItemCenter))
                        continue;
                    if (popup.SelectedStatPage == null)
                        continue;
                    // A popup is skipped when its selected page holds a popup item whose Bounds
                    // contain the center.
                    if (!popup.SelectedStatPage.StatPageItems.Where(x => x.Content is PopupViewModel).All(x => !x.Bounds.GetModel().Contains(dragedItemCenter)))
                        continue;
                    item.Content.Cast<PopupViewModel>().SelectedStatPage.WantsReceiveItem = true;
                    mParentStatPageItemHoverStatPage = item.Content.Cast<PopupViewModel>().SelectedStatPage;
                    break;
                }
                // The item has left its enclosing item when its center passes that item's width or
                // height, or its origin drops below -10. Example: a parent width of 300 and a
                // center X of 310 make the starting page the target again, overriding any
                // candidate.
                if (mParentStatPageItem != null)
                    if (mDragedItem.Bounds.Center.X > mParentStatPageItem.Bounds.Width ||
                    mDragedItem.Bounds.Center.Y > mParentStatPageItem.Bounds.Height ||
                    mDragedItem.Bounds.X < -10 || mDragedItem.Bounds.Y < -10)
                    {
                        mParentStatPageItemHoverStatPage = mParentStatPageItemStartStatPage;
                        mParentStatPageItemHoverStatPage.WantsReceiveItem = true;
                    }
                // Clears the flag on every candidate page except the current target.
                mParentStatPages.Select(x => x.Content)
                    .Cast<PopupViewModel>()
                    .Select(x => x.SelectedStatPage)
                    .NotEqual(mParentStatPageItemHoverStatPage)
                    .ForEach(x => x.WantsReceiveItem = false);
                // Clears the starting page too unless it is the target.
                if (mParentStatPageItemStartStatPage != mParentStatPageItemHoverStatPage && mParentStatPageItemStartStatPage != null)
                    mParentStatPageItemStartStatPage.WantsReceiveItem = false;
            }
            catch (Exception e)
            {
                LogSessions.Editor.LogException("in StatPageItemDragObserver.OnDragDelta", e);
            }
        }
    }
}
