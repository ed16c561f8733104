using System;

namespace ZenreVex
{
	public static class LicenseHelper
	{
		/// <summary>
		/// Whether a paid feature (named by its id) can be used: only while the trial or the subscription that the
		/// product's server answered is active.
		/// </summary>
		public static bool IsFeatureAvailable(int featureId)
		{
			var decryptor = LicenseProvider.Decryptor;
			// Without a decryptor, no answer can be read, so every feature is off.
			if (decryptor == null)
				return false;

			var trialInfo = LicenseProvider.TrialInfoAnswer?.TrialInfo(decryptor);
			// The trial is checked first. Either grant also needs its end date to be later than
			// the local clock.
			if (trialInfo != null && trialInfo.IsActive && trialInfo.DateEnds > DateTime.Now)
				return true;

			var subscriptionInfo = LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(decryptor);
			return subscriptionInfo != null && subscriptionInfo.IsActive && subscriptionInfo.DateEnds > DateTime.Now;
		}
	}
}
