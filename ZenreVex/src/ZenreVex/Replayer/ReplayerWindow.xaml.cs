/*
 * Window hosting the replayer view model. On load it measures the table view's aspect ratio and
 * the space around it. Every later resize uses those measures to adjust the other dimension, so
 * the table keeps its proportions. When the options ask for a HUD, one is attached at load to the
 * window's native handle and the current hand. Closing stops navigation and disposes the HUD.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Common;
using ZenreVex.Hud;
using ZenreVex.Common;
using ObteTia;

namespace ZenreVex.Replayer
{
	public partial class ReplayerWindow : MaterialWindow
	{
		private readonly bool _loadHud;
		private ReplayerViewModel _vm;
		private bool _reopenByMouse;
		private double _aspectRatio;
		/// <summary>
		/// Height of everything in the window except the table view, measured once at load.
		/// </summary>
		private double _deltaHeight;
		/// <summary>
		/// Horizontal margin on one side of the table view, not counting the hand list.
		/// </summary>
		private double _deltaWidth;
		public ReplayerHudController HudController;

		public static ReplayerWindow Create(ReplayerViewProps props, bool openNearMouse = true)
		{
			var window = new ReplayerWindow(new ReplayerViewModel(props), props.Options.ShowHud, openNearMouse);

			return window;
		}

		private void CloseReplayer()
		{
			_vm.OnReplayerClosed();

			HudController?.Dispose();
		}

		private void StopReplayer(object sender, EventArgs e)
		{
			_vm?.OnReplayerClosed();
		}

		private void Replayer_Closed(object sender, EventArgs e)
		{
			CloseReplayer();
		}

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			// the table's proportions are known once the window has loaded (its first sizing comes before)
			if (!IsLoaded)
				return;

			// With _deltaHeight 40, _aspectRatio 1.6, _deltaWidth 8 and a 200-wide hand list, a
			// new height of 540 gives a width of (540 - 40) * 1.6 + 16 + 200 = 1016. The else
			// branch inverts this, so a width of 1016 gives a height of 540.
			if (sizeInfo.HeightChanged)
				Width = (sizeInfo.NewSize.Height - _deltaHeight) * _aspectRatio + 2 * _deltaWidth + HandList.ActualWidth;
			else
				Height = _deltaHeight + (sizeInfo.NewSize.Width - 2 * _deltaWidth - HandList.ActualWidth) / _aspectRatio;
		}

		private void ReplayerWindow_Loaded(object sender, RoutedEventArgs e)
		{
			if (_reopenByMouse)
				WindowPositionHelper.MoveCenterToMouse(this);

			_aspectRatio = HandView.ActualWidth / HandView.ActualHeight;

			_deltaHeight = ActualHeight - HandView.ActualHeight;
			// The leftover width is split evenly between both sides, which is why the resize
			// formulas use twice this value.
			_deltaWidth = (ActualWidth - HandView.ActualWidth - HandList.ActualWidth) / 2;

			if (_loadHud)
			{
				// The HUD needs the window's native handle. It also reads _vm.CurrentHand, so a
				// hand must already be set when the window loads.
				HudController = new ReplayerHudController(new WindowInteropHelper(this).Handle, _vm);
				HudController.OnHandStarted(_vm.CurrentHand.Hand, _vm.CurrentHand.NicknameOnPrefferedSeat);
			}
		}
	}
}
