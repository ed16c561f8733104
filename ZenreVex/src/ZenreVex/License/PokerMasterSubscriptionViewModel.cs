/*
 * Reads the PokerMaster license answer once to choose between a trial and a paid subscription and
 * to get the days left. The view gets two commands that open the same purchase URL, and exactly
 * one of them is enabled: Extend while on a trial, Purchase otherwise. Only IsRelevantToUser stays
 * live afterwards, updated from the ConfigPokerMaster change event.
 */
using System.Windows.Input;
using ZenreVex.PokerMaster;
using Common;
using Common.Helpers;
using Common.CompositeEvents;

namespace ZenreVex.License
{
    public class PokerMasterSubscriptionViewModel : ObservableObject
    {
        private bool isRelevantToUser;
        private int daysLeft;
        private string packageName;
        private bool isTrial;

        private ICommand extendCommand;
        private ICommand purchaseCommand;

        /// <summary>The PokerMaster subscription as the server's answer gives it (a trial, or the subscription and its days left),
        /// shown while PokerMaster is of use to the user (ConfigPokerMaster, followed as it is saved).</summary>
        public PokerMasterSubscriptionViewModel()
        {
            var answer = PokerMasterLicenseProvider.PokerMasterLicenseAnswer;
            var trial = answer?.TrialInfo(LicenseProvider.Decryptor);
            var subscription = answer?.PokerMasterSubscriptionInfo(LicenseProvider.Decryptor);
            IsTrial = trial?.IsActive == true;
            // An active trial's days take priority; otherwise the subscription's days are used, or
            // 0 when the answer or subscription is missing. trial cannot be null here because
            // IsTrial requires it.
            DaysLeft = (int)(IsTrial ? trial.DaysLeft : subscription?.DaysLeft ?? 0);
            IsRelevantToUser = ConfigPokerMaster.I.IsRelevantToUser;

            ExtendCommand = new RelayCommand(ExtendExecute, ExtendCanExecute);
            PurchaseCommand = new RelayCommand(PurchaseExecute, PurchaseCanExecute);
            // Keeps IsRelevantToUser in step with each later change to ConfigPokerMaster.
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigPokerMaster>>().Subscribe(OnDataModified);
        }

        public bool IsRelevantToUser
        {
            get => isRelevantToUser;
            set
            {
                isRelevantToUser = value;
                RaisePropertyChanged(nameof(IsRelevantToUser));
            }
        }

        public int DaysLeft
        {
            get => daysLeft;
            set
            {
                daysLeft = value;
                RaisePropertyChanged(nameof(DaysLeft));
            }
        }

        /// <summary>
        /// PackageName and IsTrial raise no PropertyChanged, so a bound view does not see later
        /// changes to them.
        /// </summary>
        public string PackageName
        {
            get => packageName;
            set => packageName = value;
        }

        public bool IsTrial
        {
            get => isTrial;
            set => isTrial = value;
        }

        public ICommand ExtendCommand
        {
            get => extendCommand;
            set => extendCommand = value;
        }

        public ICommand PurchaseCommand
        {
            get => purchaseCommand;
            set => purchaseCommand = value;
        }

        /// <summary>
        /// Extend and Purchase open the same URL and differ only in when each is enabled.
        /// </summary>
        public void ExtendExecute()
        {
            UrlHelper.OpenUrl(PokerMasterLicenseProvider.PokerMasterLicenseAnswer.PurchaseUrl);
        }
        
        public void PurchaseExecute()
        {
            UrlHelper.OpenUrl(PokerMasterLicenseProvider.PokerMasterLicenseAnswer.PurchaseUrl);
        }

        /// <summary>
        /// Both predicates read the same isTrial field, so the two commands are never enabled
        /// together.
        /// </summary>
        private bool PurchaseCanExecute() => !isTrial;

        private bool ExtendCanExecute() => isTrial;

        private void OnDataModified(ConfigPokerMaster args)
        {
            IsRelevantToUser = args.IsRelevantToUser;
        }
    }
}
