/*
 * Border that shows a manual hands counter for one player under one counter filter. Counter-change
 * args for another filter or player are ignored. Matching counts are applied on the UI thread
 * through the dispatcher. CheckLastUpdate notifies the provider only when more than 500 ms have
 * passed since SetLastCheckedTime last ran.
 */
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.Poker;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
	/// <summary>
	/// view для ручного счетчика рук
	/// </summary>
	public partial class HandsCounterManualView : Border
	{
		private readonly HandsCounterCellContent handsCounterCellContent;
		private readonly NicknameRoom player;
		private readonly HandsCounterDataProvider handsCounterDataProvider;
		private TextBlock counterTextBlock;
		private DateTime lastChecked;

		private void HandsCounterDataProvider_ManualCounterValueChanged(HandsCounterValueChangedArgs args)
		{
			if (args.CounterFilterId != handsCounterCellContent.FilterId)
				return;

			if (!args.Player.Equals(player))
				return;

			DispatcherHelper.Invoke(() =>
			{
				UpdateCounter(args.NewHandsCount);
			}, System.Windows.Threading.DispatcherPriority.Normal);
		}

		private void SetLastCheckedTime()
		{
			lastChecked = DateTime.Now;
		}

		/// <summary>
		/// Until SetLastCheckedTime runs, lastChecked holds DateTime.MinValue, so the first check
		/// passes the 500 ms test.
		/// </summary>
		private void CheckLastUpdate()
		{
			TimeSpan sinceLastUpdate = (DateTime.Now - lastChecked);

			if (sinceLastUpdate.TotalMilliseconds > 500)
			{
				handsCounterDataProvider.OnCounterChecked(handsCounterCellContent.FilterId, player);
			}
		}

		private void UpdateCounter(int validHandsCount)
		{
			// A zero count only clears the text and leaves Visibility as it was, while a nonzero
			// count also makes the view visible.
			if (validHandsCount == 0)
			{
				counterTextBlock.Text = null;
				return;
			}

			counterTextBlock.Text = validHandsCount.ToString();
			this.Visibility = Visibility.Visible;
		}
	}
}
