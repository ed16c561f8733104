/*
 * Plain data for one purchased package: its name, whether it is lifetime, and the days left. Its
 * properties raise no change notifications.
 */
using System.ComponentModel;
using Common;

namespace ZenreVex.License
{
    public class PurchasedPackageInfo
    {
        private string name;
        private bool isLifetime;
        private int daysLeft;

        public string Name
        {
            get => name;
            set => name = value;
        }

        public bool IsLifetime
        {
            get => isLifetime;
            set => isLifetime = value;
        }

        public int DaysLeft
        {
            get => daysLeft;
            set => daysLeft = value;
        }
    }
}
