using System;
using System.Threading.Tasks;

namespace ZenreVex.DataView
{
	public static class ActionDelayHelper
	{
		/// <summary>
		/// Waits the delay, then runs the action if the condition still holds (the mouse has not come back meanwhile).
		/// The action runs in the caller's context (the UI thread for the popups).
		/// </summary>
		public static async Task ExecuteWithDelayAsync(Action action, Func<bool> condition, int delayMs)
		{
			// A delay of zero or less skips the wait, and the condition is checked at once.
			if (delayMs > 0)
				await Task.Delay(delayMs);

			// The condition is checked only after the delay, so a change during the wait cancels
			// the action.
			if (condition())
				action();
		}
	}
}
