/*
 * Hands the given list of purchased packages to the view unchanged and reports whether there is
 * anything to show.
 */
using System.Collections.Generic;
using Common;
using System.ComponentModel;
using Common.Helpers;
using ZenreVex.PokerMaster;

namespace ZenreVex.License
{
    public class PurchasedPackagesViewModel : ObservableObject
    {
        private List<PurchasedPackageInfo> packages;
        
        public PurchasedPackagesViewModel(List<PurchasedPackageInfo> purchasedPackages)
        {
            Packages = purchasedPackages;
        }
        
        
        public List<PurchasedPackageInfo> Packages
        {
            get => packages;
            set => packages = value;
        }

        /// <summary>
        /// True for a null list as well as an empty one. It is computed on each read and raises no
        /// change notification.
        /// </summary>
        public bool IsEmpty =>
            Packages == null ||
            Packages.Count == 0;
    }
}
