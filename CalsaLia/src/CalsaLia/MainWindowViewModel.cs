using System;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Import;

namespace CalsaLia
{
	/// <summary>
	/// The main window's model. The window's center is the import of hand histories: its animated cards
	/// (ImportAnimatedCardsView) take the window's DataContext as the import's view model. Beside it the players list,
	/// above it the licence panel (the subscription and trial that the loader got from the server), in its drawer the
	/// navigation menu that opens every other window.
	/// </summary>
	public class MainWindowViewModel : ImportViewModel
	{
		public MainWindowViewModel()
		{
			NavigationMenu = new NavigationMenuViewModel("CalsaLia");
			// With no trial answer, or an inactive trial, the end date passed is
			// DateTime.MinValue.
			var trial = LicenseProvider.TrialInfoAnswer?.TrialInfo(LicenseProvider.Decryptor);
			// With no licence answer, the subscription info is null.
			Subscription = new SubscriptionViewModel(LicenseProvider.LicenseInfoAnswer?.SubscriptionInfo(LicenseProvider.Decryptor),
				trial != null && trial.IsActive ? trial.DateEnds : DateTime.MinValue);
			PlayersList = new PlayersListViewModel();
		}

		public NavigationMenuViewModel NavigationMenu { get; }

		public SubscriptionViewModel Subscription { get; }

		public PlayersListViewModel PlayersList { get; }
	}
}
