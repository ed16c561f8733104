/*
 * Backs the HUD menu for one table: two toggles written through to ConfigHudGeneral with change
 * notifications, a profile-switch dialog slot, and a command listing notable recent hands fetched
 * by TableHwnd and filtered by HandIsTop.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.Import;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Hud
{
    public partial class HudMenuViewModel : ObservableObject
    {
        private IntPtr m_TableHwnd;

        private bool m_IsPopupsDisabled;

        private bool m_IsHudLocked;

        private SwitchGametypeProfileDialogViewModel<HudProfile> m_SwitchDialog;

        public IntPtr TableHwnd
        {
            get => m_TableHwnd;
            set => m_TableHwnd = value;
        }

        /// <summary>
        /// Значение опции Отключить уведомления о топовых хэндах
        /// </summary>
        public bool IsPopupsDisabled
        {
            get => m_IsPopupsDisabled;
            set
            {
                m_IsPopupsDisabled = value;

                // The config is saved only when its value actually changes, but the change
                // notification is raised on every set.
                if (ConfigHudGeneral.I.DisablePopups != value)
                {
                    ConfigHudGeneral.I.DisablePopups = value;
                    ConfigHudGeneral.I.Save();
                }

                RaisePropertyChanged(nameof(IsPopupsDisabled));
            }
        }

        /// <summary>
        /// Значение опции Закрепить расположение HUD
        /// </summary>
        public bool IsHudLocked
        {
            get => m_IsHudLocked;
            set
            {
                m_IsHudLocked =  value;
                // Unlike IsPopupsDisabled, this setter saves the config on every assignment, even
                // when the value is unchanged.
                ConfigHudGeneral.I.IsHudLocked = value;
                ConfigHudGeneral.I.Save();
                RaisePropertyChanged(nameof(IsHudLocked));
            }
        }
        
        public SwitchGametypeProfileDialogViewModel<HudProfile> SwitchDialog
        {
            get => m_SwitchDialog;
            set
            {
                m_SwitchDialog = value;
                RaisePropertyChanged(nameof(SwitchDialog));
            }
        }
        
        /// <summary>
        /// A new RelayCommand is built on each read; running it shows at most 50 top hands, each
        /// with its hero as the player.
        /// </summary>
        public ICommand ShowLastHandsCommand => new RelayCommand(() =>
        {
            var hands = Workflow.Get<IHandsOnTableProvider>().GetLastHandsOnTable(TableHwnd)
                .Where(HandIsTop)
                .Take(50)
                .Select(x => HandViewProps.Create(x)
                    .Player(x.Heroname)
                    .Build())
                .ToList();

            WindowPositionHelper.SetOpenInCenterMouse(new HandListWindow(hands) { MaxHeight = 500 }).Show();
        }, () =>
        {
            // The command is enabled only when the provider returns hands and at least one passes
            // HandIsTop.
            var hands = Workflow.Get<IHandsOnTableProvider>().GetLastHandsOnTable(TableHwnd);
            
            return hands != null && hands.Any(HandIsTop); 
        });

        /// <summary>
        /// A hand is top when it is a tournament hand, reached showdown, has any action over 4 big
        /// blinds, or holds two raises.
        /// </summary>
        private bool HandIsTop(Hand x)
        {
            if (x.IsTourney)
                return true;

            if (x.HasShowDown)
                return true;

            const double raisePotAmount = 4;

            var isRaise = false;

            foreach (var action in x.GetAllActions())
            {
                // This check precedes the raise filter, so any action type counts; with BBAmount 2
                // and an amount of 10 the ratio is 5, above 4.
                if (action.Amount / x.BBAmount > raisePotAmount)
                    return true;

                if (action.Type != Poker.ActionTypes.Raise)
                    continue;

                // The second raise found makes the hand top; the first only sets the flag.
                if (isRaise)
                    return true;

                isRaise = true;
            }

            return false;
        }
    }
}
