/*
 * Opens a replayer window bound to a new ReplayerViewModel built from the props, optionally at a
 * given screen position. Auto-play and HUD setup wait for the Loaded event, because the HUD
 * controller needs the window's native handle, which exists only after the window is shown.
 */
using Common;
using ZenreVex.Hud;
using System.Windows;

namespace ZenreVex.Replayer
{
	public class ReplayerService
	{
		#region Public methods

		public static ReplayerWindow ShowReplayer(ReplayerViewProps props, Point? startPoint = null)
		{
			ReplayerWindow wnd = new ReplayerWindow(true);
			ReplayerViewModel replayerViewModel = null;

			wnd.DataContext = replayerViewModel = new ReplayerViewModel(props);

			// Without a start point, the window keeps its default placement.
			if (startPoint != null)
			{
				wnd.Left = startPoint.Value.X;
				wnd.Top = startPoint.Value.Y;
			}

			if (props.Options.AutoPlay)
				wnd.Loaded += (s, e) => wnd.DataContext.Cast<ReplayerViewModel>().Navigation.OnPlay();

			if (props.Options.ShowHud)
				wnd.Loaded += (s, e) => {
					wnd.HudController = new ReplayerHudController(new System.Windows.Interop.WindowInteropHelper(wnd).Handle, replayerViewModel, props.Options.HudProfile) { IsEditorsPreview = props.Context.IsEditorsPreview };
					wnd.HudController.OnHandStarted(props.CurrentHand.Hand, props.CurrentHand.PlayerInFocus);
				};

			wnd.Show();

			return wnd;
		}
		#endregion
	}
}
