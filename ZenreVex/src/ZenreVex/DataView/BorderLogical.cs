/*
 * Describes a WPF Border as data and builds it. GetRootView makes a new Border and hands it to
 * UpdateView. UpdateView copies the thickness, looks up the named brushes in the shared brush
 * cache, applies the base layout properties and then any popup hookup. AddChild puts the single
 * child view inside the Border.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.DataView.LogicalTree.Helpers;

namespace ZenreVex.DataView
{
	public partial class BorderLogical : FrameworkElementLogical
	{
		public Thickness BorderThickness;
		public string BorderBrush;
		public string Background;
		public IAssignPopupHelper AssignPopupHelper;

		public override FrameworkElement GetRootView()
		{
			return UpdateView(new Border());
		}

		public override void AddChild(FrameworkElement rootView, FrameworkElement child)
		{
			(rootView as Border).Child = child;
		}

		public FrameworkElement UpdateView(FrameworkElement view)
		{
			var el = (Border)view;

			el.BorderThickness = BorderThickness;

			// A null brush name leaves the Border's current brush as it is; it does not clear it.
			if (BorderBrush != null)
				el.BorderBrush = BrushCache.Default.GetBrush(BorderBrush);

			if (Background != null)
				el.Background = BrushCache.Default.GetBrush(Background);

			this.SetProperties(el);

			AssignPopupHelper?.AssignPopup(el);

			return view;
		}
	}
}
