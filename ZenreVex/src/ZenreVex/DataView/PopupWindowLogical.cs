/*
 * Creates a borderless, transparent window that sizes to its content, can be dragged, is kept
 * fitted to the monitor and closes on a click, and places a single child in it with a shadow.
 * GetRootView builds the window. AddChild expects that window as rootView and sets the child as
 * its content.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
namespace ZenreVex.DataView
{
	public partial class PopupWindowLogical : FrameworkElementLogical
	{
		public bool PinOnMoved = false;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override FrameworkElement GetRootView()
		{
			var window = new Window
			{
				AllowsTransparency = true,
				WindowStyle = WindowStyle.None,
				Background = Brushes.Transparent,
				SizeToContent = SizeToContent.WidthAndHeight,
				SnapsToDevicePixels = true
			};
			global::Common.MovingHelper.SetEnabled(window, true);
			global::Common.MovingHelper.SetMoveByLeftMouse(window, true);
			global::Common.MovingHelper.SetContainerType(window, global::Common.MovingHelper.ContainerTypes.Window);
			global::Common.WindowPositionHelper.SetAdjustPositionToFitMonitor(window, true);
			// PinOnMoved is read only here, so it must be set before GetRootView; after that,
			// moving the window marks it as pinned.
			if (PinOnMoved)
			{
				global::Common.MovingHelper.AddMovedHandler(window, new global::Common.MovingHelper.MovedEventHandler((sender, args) =>
				{
					ZenreVex.Common.PinableWindowHelper.SetIsPinned(window, true);
				}));
			}
			global::Common.MovingHelper.ToMoveByRightMouse<Window>(window, true);
			global::Common.WindowAttachedProperties.ToCloseOnRightClick<Window>(window, true, null);
			global::Common.WindowAttachedProperties.ToCloseOnLeftClick<Window>(window, true, null);
			return window;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void AddChild(FrameworkElement rootView, FrameworkElement child)
		{
			// The 20-unit margin leaves room inside the content-sized window for the shadow, whose
			// blur of 15 and depth of 4 reach 19 units out.
			child.Margin = new Thickness(20d);
			(rootView as Window).Content = child;
			child.VerticalAlignment = VerticalAlignment.Top;
			child.HorizontalAlignment = HorizontalAlignment.Left;
			child.Effect = new DropShadowEffect
			{
				Color = (Color)ColorConverter.ConvertFromString("#7F000000"),
				Direction = 270,
				BlurRadius = 15,
				ShadowDepth = 4
			};
		}
	}
}
