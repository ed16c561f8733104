/*
 * Exposes an observable IsActive flag that three callbacks switch through the UI dispatcher. A
 * size-change notice records the current time and turns the flag on. The table-opened callback
 * turns it off at once. The table-closed callback turns it off only after more than 20 seconds
 * have passed since the recorded time.
 */
using System;
using System.Windows.Threading;

using Common;
using ZenreVex.Common;

namespace ZenreVex.Hud.Indicators
{
	/// <summary>
	/// This class used to determine is there needful to relogin user into the pokermaster
	/// </summary>
	public class PokerMasterReloginRequiredIndicator : ObservableObject
	{
		/// <summary>
		/// Overwritten on every size-change notice, so the 20-second window counts from the latest
		/// notice.
		/// </summary>
		DateTime? dateTimeFirstGetNoHandsStatus = null;
		bool isActive;

		void timerCallbackForTableClosedIndicator(object client)
		{
			if (IsActive && dateTimeFirstGetNoHandsStatus != null)
			{
				TimeSpan timeSpan = DateTime.Now - dateTimeFirstGetNoHandsStatus.Value;

				if (timeSpan.TotalSeconds > 20) //20 sec
				{
					DispatcherHelper.Invoke(() => IsActive = false, DispatcherPriority.Normal);
				}
			}
		}

		void timerCallbackForTableOpenedIndicator(object client)
		{
			if (IsActive)
			{
				DispatcherHelper.Invoke(() => IsActive = false, DispatcherPriority.Normal);
			}
		}

		void timerCallbackForNoticeSizeChangedIndicator(object client)
		{
			dateTimeFirstGetNoHandsStatus = DateTime.Now;

			if (!IsActive)
			{
				DispatcherHelper.Invoke(() => IsActive = true, DispatcherPriority.Normal);
			}
		}

		public bool IsActive
		{
			get { return isActive; }
			set 
			{
				isActive = value;
				RaisePropertyChanged("IsActive");
			}
		}
	}
}
