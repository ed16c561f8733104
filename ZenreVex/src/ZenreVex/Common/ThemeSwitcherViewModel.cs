/*
 * Backs a theme picker. Setting the selected primary or accent colour applies it at once through a
 * new ThemeSwitchHelper. Setting IsLight or IsDark to true switches the workflow theme, passing
 * true for IsLight and false for IsDark. The available colour lists are plain settable properties
 * with no change notification.
 */
using System.Collections.Generic;
using Common;

namespace ZenreVex.Common
{
    public class ThemeSwitcherViewModel : ObservableObject
    {
        #region Fields

        private List<string> availablePrimaryColors;
        private List<string> availableAccentColors;
        private string selectedPrimaryColor;
        private string selectedAccentColor;
        private bool isLight;
        private bool isDark;

        #endregion

        #region Properties

        public List<string> AvailablePrimaryColors
        {
            get => availablePrimaryColors;
            set => availablePrimaryColors = value;
        }

        public List<string> AvailableAccentColors
        {
            get => availableAccentColors;
            set => availableAccentColors = value;
        }

        public string SelectedPrimaryColor
        {
            get => selectedPrimaryColor;
            set
            {
                this.selectedPrimaryColor = value;
                // The colour is applied on every set, even when the value has not changed, and it
                // is applied before listeners are notified.
                new ThemeSwitchHelper().SwitchPrimary(value);
                this.RaisePropertyChanged("SelectedPrimaryColor");
            }
        }

        public string SelectedAccentColor
        {
            get => selectedAccentColor;
            set
            {
                this.selectedAccentColor = value;
                new ThemeSwitchHelper().SwitchAccent(value);
                this.RaisePropertyChanged("SelectedAccentColor");
            }
        }

        public bool IsLight
        {
            get => isLight;
            set
            {
                this.isLight = value;
                // Only true switches the theme. Setting false just stores the flag, and IsDark is
                // left as it was.
                if (value)
                {
                    new ThemeSwitchHelper().SwitchWorkflowTheme(true);
                }
                this.RaisePropertyChanged("IsLight");
            }
        }

        public bool IsDark
        {
            get => isDark;
            set
            {
                this.isDark = value;
                // Mirrors IsLight: false only stores the flag, and IsLight is not cleared here.
                if (value)
                {
                    new ThemeSwitchHelper().SwitchWorkflowTheme(false);
                }
                this.RaisePropertyChanged("IsDark");
            }
        }

        #endregion
    }
}
