/*
 * Holds a tree of element descriptions that subclasses turn into WPF views. Each node carries
 * layout data (margin, alignment, grid cell and span, dock side), which SetProperties copies onto
 * a built element. It also holds its child nodes, and AddLogicalChild sets each child's Parent
 * link. Subclasses override GetRootView to build the view, and override AddChild, RemoveChild and
 * GetChildrenViews to manage child views; the base versions of these hooks do nothing or yield
 * nothing. The fluent setters return the node itself so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ProtoBuf;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public abstract class FrameworkElementLogical
	{
		public FrameworkElementLogical Parent;
		public bool IsInitialized;
		public bool RequiresUpdate;
		public Thickness Margin;
		public VerticalAlignment VerticalAlignment;
		public HorizontalAlignment HorizontalAlignment;

		public List<FrameworkElementLogical> Children = new List<FrameworkElementLogical>();

		public int Column, Row;

		/// <summary>
		/// Spans start at 1, the Grid default, so SetProperties writes only spans above one.
		/// </summary>
		public int ColumnSpan = 1;
		public int RowSpan = 1;

		public bool IsRemovedFromVisualTree = false;

		public Dock? Dock;

		private FrameworkElement RootView_;
		public FrameworkElement RootView { get => RootView_; set => RootView_ = value; }

		public abstract FrameworkElement GetRootView();
		public virtual void AddChild(FrameworkElement rootView, FrameworkElement child) { }
		public virtual void RemoveChild(FrameworkElement rootView, FrameworkElement child) { }
		public virtual IEnumerable<FrameworkElement> GetChildrenViews(FrameworkElement rootView) { yield break; }
		public virtual void PopulateRootView(FrameworkElement rootView) { }
		public virtual FrameworkElement UpdateRootView(FrameworkElement rootView) => rootView;

		/// <summary>
		/// Returns null when there are no children, instead of throwing.
		/// </summary>
		public FrameworkElementLogical FirstChild
		{
			get
			{
				if (Children.Count > 0)
					return Children[0];

				return null;
			}
		}

		public void AddLogicalChild(FrameworkElementLogical child)
		{
			child.Parent = this;
			Children.Add(child);
		}

		/// <summary>
		/// Parent is not cleared here. The child is flagged IsRemovedFromVisualTree instead, and it
		/// is flagged even if it was not in the list.
		/// </summary>
		public void RemoveLogicalChild(FrameworkElementLogical child)
		{
			if (child == null)
				throw new ArgumentNullException(nameof(child));

			if (Children == null)
				return;

			Children.Remove(child);

			child.IsRemovedFromVisualTree = true;
		}

		public T SetProperties<T>(T el)
			where T : FrameworkElement
		{
			el.Margin = Margin;
			el.VerticalAlignment = VerticalAlignment;
			el.HorizontalAlignment = HorizontalAlignment;

			// Only values above the Grid default of 0 are attached. A zero or negative value
			// leaves any cell the element already has unchanged.
			if (Column > 0)
				Grid.SetColumn(el, Column);

			if (Row > 0)
				Grid.SetRow(el, Row);

			if (ColumnSpan > 1)
				Grid.SetColumnSpan(el, ColumnSpan);

			if (RowSpan > 1)
				Grid.SetRowSpan(el, RowSpan);

			// A null Dock leaves the element's dock side as it is.
			if (this.Dock != null)
				DockPanel.SetDock(el, this.Dock.Value);

			return el;
		}

		public FrameworkElementLogical AlignTopLeft()
		{
			VerticalAlignment = VerticalAlignment.Top;
			HorizontalAlignment = HorizontalAlignment.Left;
			return this;
		}

		public FrameworkElementLogical AlignToCenter()
		{
			VerticalAlignment = VerticalAlignment.Center;
			HorizontalAlignment = HorizontalAlignment.Center;
			return this;
		}

		/// <summary>
		/// Only left is required; for example, WithMargin(4) gives 4 on the left and 0 on the other
		/// three sides.
		/// </summary>
		public FrameworkElementLogical WithMargin(double left, double top = 0, double right = 0, double bottom = 0)
		{
			Margin = new Thickness(left, top, right, bottom);
			return this;
		}

		/// <summary>
		/// Walks the tree depth-first in pre-order: the node itself comes first, then each child's
		/// whole subtree in list order.
		/// </summary>
		public IEnumerable<FrameworkElementLogical> GetAllChildren()
		{
			yield return this;

			foreach (var child in Children)
			{
				foreach (var childOfChild in child.GetAllChildren())
				{
					yield return childOfChild;
				}
			}
		}

		public FrameworkElementLogical SetColumnRow(int column, int row, int columnSpan = 1, int rowSpan = 1)
		{
			Column = column;
			Row = row;
			ColumnSpan = columnSpan;
			RowSpan = rowSpan;

			return this;
		}
	}
}
