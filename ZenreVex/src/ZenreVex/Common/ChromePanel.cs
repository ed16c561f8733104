/*
 * Lays out children either in wrapping horizontal lines or as a vertical stack, and lets the user
 * drag one child along the orientation to reorder it. Measure records the line count, visible
 * child count and line height that the horizontal arrange reuses, so arrange must follow a measure
 * of the same children. A drag runs BeginDrag, then OnDragMove on each mouse move, then EndDrag.
 * While it runs, the dragged child and the siblings it passes are shifted only through margins,
 * and their positions are tracked in a list of slots. When the settle animation completes, the
 * item is moved in the nearest ItemsControl ancestor and every child margin is reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ObteTia;

namespace ZenreVex.Common
{
	public class ChromePanel : Panel
	{
		/// <summary>
		/// One slot per child, kept in current-position order while a drag runs; each BeginDrag
		/// rebuilds it.
		/// </summary>
		private List<ChromeSlot> slots;
		private FrameworkElement draggedElement;

		/// <summary>
		/// Mouse position in panel coordinates at drag start; each margin is computed from it as
		/// the total offset.
		/// </summary>
		private Point dragBeginMousePos;
		/// <summary>
		/// The grab point in the dragged element's own coordinates, i.e. how far the pointer sits
		/// from its top-left corner; OnDragMove uses it to find the element's would-be edges.
		/// </summary>
		private Point dragBeginNodeMargin;
		private bool hasBegunDrag;
		/// <summary>
		/// Position of the last accepted move; OnDragMove takes the per-move delta from it to
		/// decide which siblings were passed.
		/// </summary>
		private Point prevDragMousePos;
		private bool wasDragInitiatorWithinSlot;

		/// <summary>
		/// Set by MeasureOverride and read during arrange, so they must describe the same children
		/// the arrange pass sees.
		/// </summary>
		private int lineCount;
		private int visibleChildCount;
		private double lineHeight;

		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ChromePanel),
				new PropertyMetadata(Orientation.Horizontal));

		public Orientation Orientation
		{
			get { return (Orientation) this.GetValue(OrientationProperty); }
			set { this.SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Every child added to the visual tree is enabled for StartDragEvent and wired to
		/// OnVisualChildDragInitiated.
		/// </summary>
		protected override void OnVisualChildrenChanged(DependencyObject visualAdded,
			DependencyObject visualRemoved)
		{
			base.OnVisualChildrenChanged(visualAdded, visualRemoved);
			if (visualAdded != null)
			{
				StartDragEvent.SetEnabled(visualAdded, true);
				StartDragEvent.AddDragInitiatedHandler(visualAdded, OnVisualChildDragInitiated);
			}
		}

		/// <summary>
		/// Preview runs before children handle the button-up, so releasing anywhere over the panel
		/// ends an active drag.
		/// </summary>
		protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonUp(e);
			if (this.hasBegunDrag)
			{
				this.EndDrag();
			}
		}

		protected override void OnPreviewMouseMove(MouseEventArgs e)
		{
			base.OnPreviewMouseMove(e);
			this.OnDragMove(e.GetPosition(this));
		}

		/// <summary>
		/// A second initiation while a drag is in progress is ignored.
		/// </summary>
		private void OnVisualChildDragInitiated(object sender, RoutedEventArgs e)
		{
			if (this.hasBegunDrag != true)
			{
				this.BeginDrag(Mouse.GetPosition(this), sender as FrameworkElement);
			}
		}

		private void BeginDrag(Point mousePosition, FrameworkElement dragInitiator)
		{
			this.draggedElement = dragInitiator;
			// Slots are taken before any margin changes, so each InitialBounds records the
			// undisturbed layout.
			this.slots = this.CreateSlots(this.draggedElement);
			// Capture keeps mouse events flowing to the dragged element even when the pointer
			// leaves it.
			this.draggedElement.CaptureMouse();
			// Raised above siblings so it draws over the ones it slides across; EndDrag puts it
			// back to 0.
			Panel.SetZIndex(this.draggedElement, 250);
			this.dragBeginMousePos = mousePosition;
			// E.g. clicking 20 px into a child whose left edge is at 100, with the mouse at 120,
			// stores X = 20.
			this.dragBeginNodeMargin = this.TranslatePoint(this.dragBeginMousePos, this.draggedElement);
			this.prevDragMousePos = this.dragBeginMousePos;
			this.hasBegunDrag = true;
		}

		private void EndDrag()
		{
			if (this.hasBegunDrag)
			{
				this.wasDragInitiatorWithinSlot = true;
				// Cleared before the animation so further mouse moves are ignored and a new drag
				// may begin.
				this.hasBegunDrag = false;
				this.draggedElement.ReleaseMouseCapture();
				ChromeSlot draggedSlot = slots.First(x => x.IsDragInitiatorSlot);
				// The dragged element glides from the pointer to the position its slot now holds;
				// the real reordering waits until that animation completes and receives the slot's
				// original index, final index and last bounds.
				this.AnimateMargin(this.draggedElement, draggedSlot.GetMarginFromInitialBounds()).Completed += (s, e) =>
					{
						Panel.SetZIndex(this.draggedElement, 0);
						ItemsControlExentensions.MoveItem(
							this.ParentItemsControl,
							draggedSlot.InitialIndex, draggedSlot.CurrentIndex,
							draggedSlot.Bounds);
						// Once the items are reordered, the margins that stood in for the new
						// order are cleared so they are not applied on top of it.
						foreach (FrameworkElement child in this.Children)
						{
							child.Margin = default(Thickness);
						}
						wasDragInitiatorWithinSlot = false;
					};
			}
		}

		private void OnDragMove(Point mousePosition)
		{
			double newMarginLeft, newMarginTop;

			if (!this.hasBegunDrag)
			{
				return;
			}

			// If the button came up without the panel seeing it, the drag ends here, though the
			// rest of this move still runs.
			if (Mouse.LeftButton != MouseButtonState.Pressed)
			{
				this.EndDrag();
			}

			// Despite the names, these hold the movement since the previous accepted move; the
			// sign picks the scan direction and the size is the range swept.
			newMarginLeft = mousePosition.X - this.prevDragMousePos.X;
			newMarginTop = mousePosition.Y - this.prevDragMousePos.Y;

			Rect bounds = this.GetBounds(this.draggedElement);
			Thickness newMargin = default(Thickness);

			if (this.Orientation == Orientation.Horizontal)
			{
				// Total offset from drag start, with the opposite value on the far side so the
				// element shifts without changing its arranged size; e.g. 30 px right gives
				// Thickness(30, 0, -30, 0).
				newMargin = new Thickness(
					mousePosition.X - this.dragBeginMousePos.X,
					0,
					this.dragBeginMousePos.X - mousePosition.X,
					0
				);
				// A move that would put the left edge at 0 or less, or the right edge at the panel
				// width or more, is dropped without touching the margin or prevDragMousePos, so
				// the next delta is measured from the last accepted point.
				if (mousePosition.X - this.dragBeginNodeMargin.X <= 0 ||
				    mousePosition.X + this.draggedElement.ActualWidth -
				    this.dragBeginNodeMargin.X >= this.ActualWidth)
				{
					return;
				}
				double currentRight = bounds.TopRight.X;
				double currentLeft = bounds.X;

				// Siblings are scanned nearest-first: slot order when moving right, reversed when
				// moving left. ToList copies the sequence because the Move calls reorder
				// this.slots during the loop.
				foreach (ChromeSlot otherSlot in (newMarginLeft > 0
					? this.slots.Where(x => !x.IsDragInitiatorSlot)
					: this.slots.Where(x => !x.IsDragInitiatorSlot).Reverse()).ToList())
				{
					if (newMarginLeft > 0)
					{
						// A sibling is passed when its center lies between the right edge before
						// this move and that edge plus the delta; it then steps one place left.
						if (currentRight < otherSlot.BoundsCenter.X &&
						    otherSlot.BoundsCenter.X <= currentRight + newMarginLeft)
						{
							this.MoveSlotLeft(otherSlot);
						}
					}
					else
					{
						// Mirror test for leftward moves: a center between the moved left edge and
						// the previous left edge makes the sibling step one place right.
						if (currentLeft + newMarginLeft <= otherSlot.BoundsCenter.X &&
						    otherSlot.BoundsCenter.X < currentLeft)
						{
							this.MoveSlotRight(otherSlot);
						}
					}
				}
			}
			else if (this.Orientation == Orientation.Vertical)
			{
				newMargin = new Thickness(
					0,
					mousePosition.Y - this.dragBeginMousePos.Y,
					0,
					this.dragBeginMousePos.Y - mousePosition.Y);
				// Same edge rule as the horizontal case, using Y and heights.
				if (mousePosition.Y - this.dragBeginNodeMargin.Y <= 0 ||
				    mousePosition.Y + this.draggedElement.ActualHeight -
				    this.dragBeginNodeMargin.Y >= this.ActualHeight)
				{
					return;
				}
				var currentTop = bounds.Y;
				var currentBottom = bounds.BottomRight.Y;

				// Moving down calls MoveSlotUp on siblings whose centers the bottom edge swept;
				// moving up calls MoveSlotDown for centers the top edge swept.
				foreach (ChromeSlot slot in (newMarginTop > 0
					? this.slots.Where(x => !x.IsDragInitiatorSlot)
					: this.slots.Where(x => !x.IsDragInitiatorSlot).Reverse()).ToList())
				{
					if (newMarginTop > 0)
					{
						if (currentBottom < slot.BoundsCenter.Y &&
						    slot.BoundsCenter.Y <= currentBottom + newMarginTop)
						{
							this.MoveSlotUp(slot);
						}
					}
					else
					{
						if (currentTop + newMarginTop <= slot.BoundsCenter.Y &&
						    slot.BoundsCenter.Y < currentTop)
						{
							this.MoveSlotDown(slot);
						}
					}
				}
			}

			// Reached only when the move stayed within the panel.
			this.draggedElement.Margin = newMargin;
			this.prevDragMousePos = mousePosition;
		}

		/// <summary>
		/// One slot per entry in Children, collapsed ones included, indexed by position in
		/// Children; Bounds changes during the drag while InitialBounds stays fixed.
		/// </summary>
		private List<ChromeSlot> CreateSlots(FrameworkElement dragInitiator)
		{
			List<ChromeSlot> slots = new List<ChromeSlot>();

			int index = 0;
			foreach (FrameworkElement element in this.Children)
			{
				slots.Add(new ChromeSlot
				{
					InitialIndex = index,
					CurrentIndex = index,
					Bounds = this.GetBounds(element),
					InitialBounds = this.GetBounds(element),
					IsDragInitiatorSlot = Equals(element, dragInitiator),
					Item = element
				});
				index++;
			}
			return slots;
		}

		/// <summary>
		/// The passed sibling trades places with the slot after it, which is the dragged slot when
		/// they are adjacent. The dragged slot takes the sibling's X and the sibling goes after it;
		/// e.g. sibling X=0 width 60 and dragged X=60 width 100 become dragged X=0, sibling X=100.
		/// </summary>
		private void MoveSlotRight(ChromeSlot slotToMove)
		{
			slotToMove.CurrentIndex++;
			int slotToMoveIndex = this.slots.IndexOf(slotToMove);
			ChromeSlot movedSlot = this.slots[slotToMoveIndex + 1];
			movedSlot.CurrentIndex--;
			this.slots.Remove(slotToMove);
			this.slots.Insert(slotToMoveIndex + 1, slotToMove);

			double movedSlotX = slotToMove.Bounds.X;
			movedSlot.Bounds = new Rect(
				movedSlotX,
				movedSlot.Bounds.Y,
				movedSlot.Bounds.Width,
				movedSlot.Bounds.Height
			);
			slotToMove.Bounds = new Rect(
				movedSlotX + movedSlot.Bounds.Width,
				slotToMove.Bounds.Y,
				slotToMove.Bounds.Width,
				slotToMove.Bounds.Height
			);
			// Only the sibling is animated; the dragged element's margin is set directly by
			// OnDragMove.
			this.AnimateMargin(slotToMove.Item, slotToMove.GetMarginFromInitialBounds());
		}

		/// <summary>
		/// Mirror of MoveSlotRight with the slot before it: the sibling takes that slot's X and the
		/// slot shifts right by the sibling's width; e.g. dragged X=0 width 100 and sibling X=100
		/// width 60 become sibling X=0, dragged X=60.
		/// </summary>
		private void MoveSlotLeft(ChromeSlot slotToMove)
		{
			slotToMove.CurrentIndex--;
			int slotToMoveIndex = this.slots.IndexOf(slotToMove);
			ChromeSlot movedSlot = this.slots[slotToMoveIndex - 1];
			movedSlot.CurrentIndex++;
			this.slots.Remove(slotToMove);
			this.slots.Insert(slotToMoveIndex - 1, slotToMove);

			double movedSlotX = movedSlot.Bounds.X;
			movedSlot.Bounds = new Rect(
				movedSlotX + slotToMove.Bounds.Width,
				movedSlot.Bounds.Y,
				movedSlot.Bounds.Width,
				movedSlot.Bounds.Height
			);
			slotToMove.Bounds = new Rect(
				movedSlotX,
				slotToMove.Bounds.Y,
				slotToMove.Bounds.Width,
				slotToMove.Bounds.Height
			);
			this.AnimateMargin(slotToMove.Item, slotToMove.GetMarginFromInitialBounds());
		}

		/// <summary>
		/// Vertical form of MoveSlotLeft: swaps with the slot above and exchanges Y positions using
		/// the sibling's height.
		/// </summary>
		private void MoveSlotUp(ChromeSlot slotToMove)
		{
			slotToMove.CurrentIndex--;
			int slotToMoveIndex = this.slots.IndexOf(slotToMove);
			ChromeSlot movedSlot = this.slots[slotToMoveIndex - 1];
			movedSlot.CurrentIndex++;
			this.slots.Remove(slotToMove);
			this.slots.Insert(slotToMoveIndex - 1, slotToMove);

			double movedSlotY = movedSlot.Bounds.Y;
			movedSlot.Bounds = new Rect(
				movedSlot.Bounds.X,
				movedSlotY + slotToMove.Bounds.Height,
				movedSlot.Bounds.Width,
				movedSlot.Bounds.Height
			);
			slotToMove.Bounds = new Rect(
				slotToMove.Bounds.X,
				movedSlotY,
				slotToMove.Bounds.Width,
				slotToMove.Bounds.Height
			);
			this.AnimateMargin(slotToMove.Item, slotToMove.GetMarginFromInitialBounds());
		}

		/// <summary>
		/// Vertical form of MoveSlotRight: swaps with the slot below, placing the sibling after the
		/// other slot's height.
		/// </summary>
		private void MoveSlotDown(ChromeSlot slotToMove)
		{
			slotToMove.CurrentIndex++;
			int slotToMoveIndex = this.slots.IndexOf(slotToMove);
			ChromeSlot movedSlot = this.slots[slotToMoveIndex + 1];
			movedSlot.CurrentIndex--;
			this.slots.Remove(slotToMove);
			this.slots.Insert(slotToMoveIndex + 1, slotToMove);

			double movedSlotY = slotToMove.Bounds.Y;
			movedSlot.Bounds = new Rect(
				movedSlot.Bounds.X,
				movedSlotY,
				movedSlot.Bounds.Width,
				movedSlot.Bounds.Height
			);
			slotToMove.Bounds = new Rect(
				slotToMove.Bounds.X,
				movedSlotY + movedSlot.Bounds.Height,
				slotToMove.Bounds.Width,
				slotToMove.Bounds.Height
			);
			this.AnimateMargin(slotToMove.Item, slotToMove.GetMarginFromInitialBounds());
		}

		/// <summary>
		/// Climbs from the event's original source until it reaches a direct child of this panel;
		/// returns null when the source lies outside every child or the child isn't a
		/// FrameworkElement.
		/// </summary>
		private FrameworkElement GetChildFromEvent(MouseButtonEventArgs e)
		{
			DependencyObject dependencyObject = e.OriginalSource as DependencyObject;
			while (dependencyObject != null)
			{
				if (this.Children.Contains(dependencyObject as UIElement))
				{
					break;
				}
				dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
			}
			return dependencyObject as FrameworkElement;
		}

		/// <summary>
		/// The layout slot shifted by the element's current left and top margin, so during a drag
		/// it reports where the element appears; the size stays the slot size.
		/// </summary>
		private Rect GetBounds(FrameworkElement element)
		{
			Rect baseRect = LayoutInformation.GetLayoutSlot(element);
			return new Rect(
				baseRect.Left + element.Margin.Left,
				baseRect.Top + element.Margin.Top,
				baseRect.Width,
				baseRect.Height
			);
		}

		/// <summary>
		/// FillBehavior.Stop drops the animated value when the 250 ms run ends, and the lambda
		/// handed to Animate writes newMargin as the element's own Margin. The timeline is returned
		/// so EndDrag can attach Completed.
		/// </summary>
		private AnimationTimeline AnimateMargin(FrameworkElement item, Thickness newMargin)
		{
			ThicknessAnimation marginAnimation = new ThicknessAnimation
			{
				To = newMargin,
				Duration = TimeSpan.FromMilliseconds(250),
				FillBehavior = FillBehavior.Stop,
				EasingFunction = new ExponentialEase {EasingMode = EasingMode.EaseInOut}
			};
			AnimationExtensions.Animate(
				item,
				FrameworkElement.MarginProperty,
				marginAnimation,
				() => item.Margin = newMargin
			);
			return marginAnimation;
		}

		/// <summary>
		/// Walks visual parents starting with the panel itself and returns the first ItemsControl,
		/// or null when there is none.
		/// </summary>
		protected virtual ItemsControl ParentItemsControl
		{
			get
			{
				DependencyObject currentElement = this;
				while (currentElement != null)
				{
					if (currentElement is ItemsControl)
					{
						break;
					}
					currentElement = VisualTreeHelper.GetParent(currentElement);
				}
				return currentElement as ItemsControl;
			}
		}

		protected override Size MeasureOverride(Size constraint)
		{
			Size stackDesiredSize = default(Size);
			// Reset every pass; lineCount starts at 1 because there is always one line, even with
			// no children.
			this.lineCount = 1;
			this.visibleChildCount = 0;
			this.lineHeight = 0d;

			if (this.Orientation == Orientation.Horizontal)
			{
				int itemsInLogicalOrientation = 0;
				double curLineMeasure = 0d;
				double measureMax = 0d;
				foreach (UIElement child in this.InternalChildren)
				{
					// Collapsed children take no space and are skipped in every loop, keeping
					// visibleChildCount aligned with the arrange pass.
					if (child.Visibility == Visibility.Collapsed) continue;
					this.visibleChildCount++;
					child.Measure(constraint);
					// Sizes exclude margins so drag offsets, applied as margins, don't change the
					// measured layout.
					Size childSize = this.GetSizeWithoutMargin(child);
					if (this.lineHeight < childSize.Height)
					{
						this.lineHeight = childSize.Height;
					}
					// A child that would overflow starts a new line only if the current line
					// already has one; a child wider than the constraint still gets its own line.
					// E.g. width 100 and children 40, 40, 40 give lineCount 2 and measureMax 80.
					if (curLineMeasure + childSize.Width > constraint.Width &&
					    itemsInLogicalOrientation > 0)
					{
						if (measureMax < curLineMeasure)
						{
							measureMax = curLineMeasure;
						}
						curLineMeasure = childSize.Width;
						itemsInLogicalOrientation = 1;
						this.lineCount++;
						continue;
					}
					curLineMeasure += childSize.Width;
					itemsInLogicalOrientation++;
				}
				if (measureMax < curLineMeasure)
				{
					measureMax = curLineMeasure;
				}
				// Every line is as tall as the tallest visible child.
				stackDesiredSize.Height = this.lineHeight * this.lineCount;
				// Width is the widest line, capped at the constraint; with an infinite constraint
				// the widest line is used.
				stackDesiredSize.Width = double.IsInfinity(stackDesiredSize.Width) ||
				                         double.IsNaN(stackDesiredSize.Width) ||
				                         measureMax < constraint.Width
					? measureMax
					: constraint.Width;
			}
			else if (this.Orientation == Orientation.Vertical)
			{
				// Width of the widest child, height the sum of all heights.
				foreach (UIElement child in this.InternalChildren)
				{
					if (child.Visibility == Visibility.Collapsed) continue;
					this.visibleChildCount++;
					child.Measure(constraint);
					Size childSize = this.GetSizeWithoutMargin(child);
					if (stackDesiredSize.Width < childSize.Width)
					{
						stackDesiredSize.Width = childSize.Width;
					}
					stackDesiredSize.Height += childSize.Height;
				}
			}
			return stackDesiredSize;
		}

		protected override Size ArrangeOverride(Size arrangeSize)
		{
			if (this.Orientation == Orientation.Horizontal)
			{
				this.ArrangeHorizontal(arrangeSize);
			}
			else
			{
				this.ArrangeVertical(arrangeSize);
			}
			return arrangeSize;
		}

		/// <summary>
		/// A null layout clip lets children pushed past the panel's edges by drag margins stay
		/// visible.
		/// </summary>
		protected override Geometry GetLayoutClip(Size layoutSlotSize)
		{
			return null;
		}

		/// <summary>
		/// DesiredSize includes the margin; subtracting it, floored at 0, gives the size before any
		/// drag offset.
		/// </summary>
		private Size GetSizeWithoutMargin(UIElement element)
		{
			Thickness margin = (Thickness) element.GetValue(FrameworkElement.MarginProperty);
			Size availableSize = default(Size);
			availableSize.Height = Math.Max(0.0, element.DesiredSize.Height - margin.Top - margin.Bottom);
			availableSize.Width = Math.Max(0.0, element.DesiredSize.Width - margin.Left - margin.Right);
			return availableSize;
		}

		/// <summary>
		/// Widths of visible children in order, sized by visibleChildCount from the last measure;
		/// ComputeLineBreaks widens them in place.
		/// </summary>
		private double[] GetPreferredItemLengths()
		{
			double[] preferredItemLengths = new double[this.visibleChildCount];
			int index = 0;
			foreach (UIElement kidElement in InternalChildren)
			{
				if (kidElement.Visibility == Visibility.Collapsed) continue;
				Size childSize = this.GetSizeWithoutMargin(kidElement);
				preferredItemLengths[index] = childSize.Width;
				index++;
			}
			return preferredItemLengths;
		}

		private void ArrangeHorizontal(Size arrangeSize)
		{
			// With one line no breaks are computed and no item counts as a line end, so every item
			// keeps its natural width.
			bool multipleLines = this.lineCount > 1;
			int selectedLine = 0;
			int[] logicalOrder = new int[0];
			Vector origin = default(Vector);
			double[] preferredItemLengths = this.GetPreferredItemLengths();
			if (multipleLines)
			{
				logicalOrder = this.ComputeLineBreaks(arrangeSize.Width, preferredItemLengths);
				selectedLine = this.GetSelectedLineIndex(logicalOrder);
				if (this.Orientation == Orientation.Horizontal)
				{
					origin.Y = (this.lineCount - 1 - selectedLine) * this.lineHeight;
				}
			}

			int itemIndex = 0;
			int lineIndex = 0;
			foreach (UIElement currElement in InternalChildren)
			{
				if (currElement.Visibility == Visibility.Collapsed)
				{
					continue;
				}

				bool isLastItemInLogicalOrientation = false;
				if (multipleLines)
				{
					// An item ends a line when its index is this line's recorded break or it is
					// the last visible item.
					isLastItemInLogicalOrientation =
						(lineIndex < logicalOrder.Length && logicalOrder[lineIndex] == itemIndex) ||
						itemIndex == this.visibleChildCount - 1;
				}

				var newSize = new Size(preferredItemLengths[itemIndex], this.lineHeight);
				if (isLastItemInLogicalOrientation)
				{
					// The line's last item takes the remaining width so every line fills the
					// panel.
					newSize.Width = arrangeSize.Width - origin.X;
				}
				currElement.Arrange(new Rect(origin.X, origin.Y, newSize.Width, newSize.Height));
				origin.X += newSize.Width;
				if (isLastItemInLogicalOrientation)
				{
					if (lineIndex == selectedLine && this.Orientation == Orientation.Horizontal)
					{
						origin.Y = 0;
					}
					else
					{
						origin.Y += this.lineHeight;
					}
					origin.X = 0;
					lineIndex++;
				}
				itemIndex++;
			}
		}

		/// <summary>
		/// Stacks visible children top to bottom, each spanning the full width at its height
		/// without margin.
		/// </summary>
		private void ArrangeVertical(Size arrangeSize)
		{
			double ySoFar = 0;
			foreach (UIElement kid in InternalChildren)
			{
				if (kid.Visibility == Visibility.Collapsed) continue;
				Size desiredSize = this.GetSizeWithoutMargin(kid);
				kid.Arrange(new Rect(0, ySoFar, arrangeSize.Width, desiredSize.Height));
				ySoFar += desiredSize.Height;
			}
		}

		/// <summary>
		/// Walks visible children, advancing the line after each break index, and returns the line
		/// of the first child with Selector.IsSelected set. With no breaks or no selected child,
		/// horizontal orientation falls back to the last line, which keeps the lines in natural
		/// order.
		/// </summary>
		private int GetSelectedLineIndex(int[] encodedOrder)
		{
			int lineIndex = 0;
			int itemIndex = 0;
			if (encodedOrder.Length != 0)
			{
				foreach (UIElement kid in InternalChildren)
				{
					if (kid.Visibility == Visibility.Collapsed)
					{
						continue;
					}
					if ((bool) kid.GetValue(Selector.IsSelectedProperty))
					{
						return lineIndex;
					}
					if (lineIndex < encodedOrder.Length && encodedOrder[lineIndex] == itemIndex)
					{
						lineIndex++;
					}
					itemIndex++;
				}
			}

			if (this.Orientation == Orientation.Horizontal)
			{
				lineIndex = this.lineCount - 1;
			}
			return lineIndex;
		}

		/// <summary>
		/// Breaks greedily, then evens out spare width; the result holds the index of the last item
		/// on each line but the final one, and item lengths are widened in place.
		/// </summary>
		private int[] ComputeLineBreaks(double measure, double[] preferredItemLengthsInLogicalOrientation)
		{
			double maxSpringConstant = 0d;
			int totalItems = preferredItemLengthsInLogicalOrientation.Length;
			int breakCount = this.lineCount - 1;
			double accumulatedMeasure = 0d;
			int itemsInLogicalOrientation = 0;
			int[] encodedOrder = new int[breakCount];
			int[] bestEncodedOrder = new int[breakCount];
			int[] lineItemCounts = new int[this.lineCount];
			double[] lineMeasures = new double[this.lineCount];
			double[] scaleFactors = new double[this.lineCount];
			double[] bestScaleFactors = new double[this.lineCount];

			int logicalOrientationTopLeft = 0;
			for (int endPointer = 0; endPointer < totalItems; endPointer++)
			{
				if (accumulatedMeasure + preferredItemLengthsInLogicalOrientation[endPointer] > measure &&
				    itemsInLogicalOrientation > 0)
				{
					lineMeasures[logicalOrientationTopLeft] = accumulatedMeasure;
					lineItemCounts[logicalOrientationTopLeft] = itemsInLogicalOrientation;
					// A line's spring is its spare width per item; only nonzero-length items add
					// to the count, apart from the item that opens a line.
					double springConstant = Math.Max(0, (measure - accumulatedMeasure) / itemsInLogicalOrientation);
					scaleFactors[logicalOrientationTopLeft] = springConstant;
					encodedOrder[logicalOrientationTopLeft] = endPointer - 1;
					if (maxSpringConstant < springConstant)
					{
						maxSpringConstant = springConstant;
					}
					logicalOrientationTopLeft++;
					accumulatedMeasure = preferredItemLengthsInLogicalOrientation[endPointer];
					itemsInLogicalOrientation = 1;
					continue;
				}

				accumulatedMeasure += preferredItemLengthsInLogicalOrientation[endPointer];
				if (preferredItemLengthsInLogicalOrientation[endPointer] != 0)
				{
					itemsInLogicalOrientation++;
				}
			}

			// Everything fits on one line, so there are no breaks and the lengths stay unchanged.
			if (logicalOrientationTopLeft == 0)
			{
				return new int[0];
			}

			lineMeasures[logicalOrientationTopLeft] = accumulatedMeasure;
			lineItemCounts[logicalOrientationTopLeft] = itemsInLogicalOrientation;
			double lastSpringConstant = (measure - accumulatedMeasure) / itemsInLogicalOrientation;
			scaleFactors[logicalOrientationTopLeft] = lastSpringConstant;
			if (maxSpringConstant < lastSpringConstant)
			{
				maxSpringConstant = lastSpringConstant;
			}
			encodedOrder.CopyTo(bestEncodedOrder, 0);
			scaleFactors.CopyTo(bestScaleFactors, 0);

			while (true)
			{
				int loosestLine = 0;
				double loosestSpring = 0d;
				for (int line = 0; line < this.lineCount; line++)
				{
					if (loosestSpring < scaleFactors[line])
					{
						loosestSpring = scaleFactors[line];
						loosestLine = line;
					}
				}
				if (loosestLine == 0)
				{
					break;
				}

				int previousLine = loosestLine - 1;
				double movedLength = preferredItemLengthsInLogicalOrientation[encodedOrder[previousLine]];
				lineMeasures[loosestLine] += movedLength;
				if (!(lineMeasures[loosestLine] <= measure))
				{
					break;
				}

				encodedOrder[previousLine]--;
				lineItemCounts[loosestLine]++;
				lineMeasures[previousLine] -= movedLength;
				lineItemCounts[previousLine]--;
				scaleFactors[previousLine] = (measure - lineMeasures[previousLine]) / lineItemCounts[previousLine];
				scaleFactors[loosestLine] = (measure - lineMeasures[loosestLine]) / lineItemCounts[loosestLine];

				double newMaxSpringConstant = 0d;
				for (int line = 0; line < this.lineCount; line++)
				{
					if (newMaxSpringConstant < scaleFactors[line])
					{
						newMaxSpringConstant = scaleFactors[line];
					}
				}
				if (newMaxSpringConstant < maxSpringConstant)
				{
					maxSpringConstant = newMaxSpringConstant;
					encodedOrder.CopyTo(bestEncodedOrder, 0);
					scaleFactors.CopyTo(bestScaleFactors, 0);
				}
			}

			// Each item gains its line's spring, turning the example above into 50, 50 and 100.
			int currentLine = 0;
			for (int index = 0; index < totalItems; index++)
			{
				preferredItemLengthsInLogicalOrientation[index] += bestScaleFactors[currentLine];
				if (currentLine < breakCount && bestEncodedOrder[currentLine] == index)
				{
					currentLine++;
				}
			}
			return bestEncodedOrder;
		}
	}
}
