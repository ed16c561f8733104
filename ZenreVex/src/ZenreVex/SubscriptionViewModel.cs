/*
 * Turns a SubscriptionInfo and a trial end date into bindable flags, remaining-day counts and
 * stake-limit strings, and exposes three commands that open URLs taken from LicenseProvider's
 * answers. The constructor computes this state once; nothing shown recomputes it. Each property
 * setter raises PropertyChanged. The commands' can-execute predicates read the same flags, so
 * which actions are enabled follows from the computed state.
 */
using ClientServerCommon;
using Common;
using ZenreVex.Common;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace ZenreVex
{
	public class SubscriptionViewModel : ObservableObject
	{
		private int _daysSubLeft;
		private int _daysTrialLeft;
		private bool _isTrialActive;
		private bool _isTrialExpired;
		private bool _isSubscriptionActive;
		private bool _isSubscriptionExpired;
		private bool _isSubscriptionPurchasedOnce;
		private string _nlMaxLimitString;
		private string _limMaxLimitString;
		private string _tourneyMaxLimitString;
		private bool _isAllLimitsAvailable;
		private bool _isEmpty;
		private ICommand _changePlanCommand;

		private ICommand _addDaysCommand;

		private ICommand _purchaseCommand;

		/// <summary>The licence panel of the main window: the subscription and the end of the trial that the server answered
		/// at the start (LicenseProvider), the stakes they cover, and the purchase, extension and change of plan.</summary>
		public SubscriptionViewModel(SubscriptionInfo info, DateTime trialEndsDate)
		{
			SetCommands();
			UpdateFromSubscriptionInfo(info, trialEndsDate);
		}

		public int DaysSubscriptionLeft
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _daysSubLeft;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_daysSubLeft = value;
				RaisePropertyChanged(nameof(DaysSubscriptionLeft));
			}
		}
		public int DaysTrialLeft
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _daysTrialLeft;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_daysTrialLeft = value;
				RaisePropertyChanged(nameof(DaysTrialLeft));
			}
		}
		public bool IsTrialActive
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _isTrialActive;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_isTrialActive = value;
				RaisePropertyChanged(nameof(IsTrialActive));
			}
		}
		public bool IsTrialExpired
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _isTrialExpired;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_isTrialExpired = value;
				RaisePropertyChanged(nameof(IsTrialExpired));
			}
		}
		public bool IsSubscriptionActive
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _isSubscriptionActive;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_isSubscriptionActive = value;
				RaisePropertyChanged(nameof(IsSubscriptionActive));
			}
		}
		public bool IsSubscriptionExpired
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _isSubscriptionExpired;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_isSubscriptionExpired = value;
				RaisePropertyChanged(nameof(IsSubscriptionExpired));
			}
		}
		public bool IsSubscriptionPurchasedOnce
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _isSubscriptionPurchasedOnce;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_isSubscriptionPurchasedOnce = value;
				RaisePropertyChanged(nameof(IsSubscriptionPurchasedOnce));
			}
		}
		public string NLMaxLimitString
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _nlMaxLimitString;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_nlMaxLimitString = value;
				RaisePropertyChanged(nameof(NLMaxLimitString));
			}
		}
		public string LimMaxLimitString
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _limMaxLimitString;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_limMaxLimitString = value;
				RaisePropertyChanged(nameof(LimMaxLimitString));
			}
		}
		public string TourneyMaxLimitString
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _tourneyMaxLimitString;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_tourneyMaxLimitString = value;
				RaisePropertyChanged(nameof(TourneyMaxLimitString));
			}
		}
		public bool IsAllLimitsAvailable
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _isAllLimitsAvailable;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_isAllLimitsAvailable = value;
				RaisePropertyChanged(nameof(IsAllLimitsAvailable));
			}
		}
		public bool IsSubscriptionEmpty
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _isEmpty;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_isEmpty = value;
				RaisePropertyChanged(nameof(IsSubscriptionEmpty));
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateFromSubscriptionInfo(SubscriptionInfo info, DateTime trialEndsDate)
		{
			// A null info counts as neither empty, active nor expired, and so falls into the
			// no-subscription branch below.
			IsSubscriptionEmpty = !(info is null) && info.IsEmpty;
			// IsEmpty is not checked here, so an empty info whose DateEnds is still in the future
			// counts as active.
			IsSubscriptionActive = !(info is null) && info.DateEnds >= DateTime.Now;
			// For a non-null info that is not active, this reduces to "not empty": a past,
			// non-empty subscription is expired, a past, empty one is not.
			IsSubscriptionExpired = !IsSubscriptionActive && !IsSubscriptionEmpty && !(info is null) && info.DateEnds < DateTime.Now;
			IsSubscriptionPurchasedOnce = IsSubscriptionActive || IsSubscriptionExpired;
			// Rounds partial days up by truncating and adding 1: 2.3 days remaining gives 2 + 1 =
			// 3, and 0.2 days gives 1. info is dereferenced only when active, which requires it to
			// be non-null.
			DaysSubscriptionLeft = IsSubscriptionActive ? (int)(info.DateEnds - DateTime.Now).TotalDays + 1 : 0;
			IsTrialActive = trialEndsDate >= DateTime.Now;
			IsTrialExpired = !IsTrialActive;
			// Same count as for the subscription; a trial ending exactly now gives 0 + 1 = 1 day.
			DaysTrialLeft = IsTrialActive ? (int)(trialEndsDate - DateTime.Now).TotalDays + 1 : 0;

			// Reached when info is null, or when it is empty and its end date has passed.
			if (!IsSubscriptionActive && !IsSubscriptionExpired)
			{
				if (IsTrialActive)
				{
					// While a trial runs, all limits are unlocked and the three limit strings stay
					// null.
					IsAllLimitsAvailable = true;
					return;
				}
				// Fixed limits for having neither an active trial nor any subscription.
				NLMaxLimitString = "NL25";
				LimMaxLimitString = "Lim 1/2";
				TourneyMaxLimitString = "9$ tournaments";
				return;
			}

			// info is non-null here, since only a non-null info can be active or expired.
			// NlCashMaxBb equal to int.MaxValue alone decides full access, and the Lim and
			// tournament strings then stay null.
			if (info.NlCashMaxBb == int.MaxValue)
			{
				IsAllLimitsAvailable = true;
			}
			else
			{
				NLMaxLimitString = "NL" + info.NlCashMaxBb;
				// Both bounds derive from LimCashMaxBb: 100 gives 100·2/200 = 1 and 100·2/100 = 2,
				// so "Lim 1/2"; 25 gives 0.25 and 0.5. The decimal separator follows the current
				// culture.
				LimMaxLimitString = string.Format("Lim {0}/{1}", Math.Round(info.LimCashMaxBb * 2.0 / 200.0, 2), Math.Round(info.LimCashMaxBb * 2.0 / 100.0, 2));
				// Converts cents to dollars: 900 gives "9$ tournaments", 550 gives 5.5.
				TourneyMaxLimitString = string.Format("{0}$ tournaments", Math.Round(info.MaxBuyinInCents / 100.0, 2));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetCommands()
		{
			// Each command pairs an action with a predicate over the subscription flags set by
			// UpdateFromSubscriptionInfo.
			ChangePlanCommand = new RelayCommand(ChangePlanExecute, CanChangePlan);
			AddDaysCommand = new RelayCommand(AddDaysExecute, CanAddDays);
			PurchaseCommand = new RelayCommand(PurchaseExecute, CanPurchase);
		}

		public ICommand ChangePlanCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _changePlanCommand;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set => _changePlanCommand = value;
		}

		public ICommand AddDaysCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _addDaysCommand;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set => _addDaysCommand = value;
		}

		public ICommand PurchaseCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get => _purchaseCommand;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set => _purchaseCommand = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ChangePlanExecute()
		{
			try
			{
				// Evaluating LicenseInfoAnswer inside the try means a null answer or URL, like a
				// failed launch, is logged as a warning instead of thrown.
				System.Diagnostics.Process.Start("explorer.exe", LicenseProvider.LicenseInfoAnswer.ChangeSubscriptionPlanUrl);
			}
			catch (Exception e)
			{
				LogSessions.Main.LogExceptionUnique("in SubscriptionViewModel", e, null, Gurock.SmartInspect.Level.Warning);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddDaysExecute()
		{
			try
			{
				System.Diagnostics.Process.Start("explorer.exe", LicenseProvider.LicenseInfoAnswer.ExtendSubscriptionUrl);
			}
			catch (Exception e)
			{
				LogSessions.Main.LogExceptionUnique("in SubscriptionViewModel", e, null, Gurock.SmartInspect.Level.Warning);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PurchaseExecute()
		{
			try
			{
				// Unlike the other two commands, this URL comes from TrialInfoAnswer.
				System.Diagnostics.Process.Start("explorer.exe", LicenseProvider.TrialInfoAnswer.PurchaseUrl);
			}
			catch (Exception e)
			{
				LogSessions.Main.LogExceptionUnique("in SubscriptionViewModel", e, null, Gurock.SmartInspect.Level.Warning);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanChangePlan() => IsSubscriptionActive;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanAddDays() => IsSubscriptionActive || IsSubscriptionExpired;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanPurchase() => !IsSubscriptionPurchasedOnce;
	}
}
