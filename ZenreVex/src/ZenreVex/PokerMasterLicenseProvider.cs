/*
 * Answers permission questions from a subscription license and a trial, each as an independent
 * static check: HUD display, hand history saving, mining import, dynamics and stored-hand access.
 * Some checks grant access before the license is read, for example for tournament hands, an active
 * trial or a hand with a hero. When the license is null and no earlier condition grants access,
 * the answer is false.
 */
using System;
using ClientServerCommon;
using ZenreVex.ParseAndProcess;
using JalriVo.LiveActions;

namespace ZenreVex
{
    public class PokerMasterLicenseProvider
    {
        public static PokerMasterLicenseAnswer PokerMasterLicenseAnswer;
     
        public static bool IsHudAllowed(LiveHandActions liveHand, 
            PokerMasterSubscriptionInfo license, PokerMasterTrialInfo trial)
        {
            if (liveHand == null) 
                throw new ArgumentNullException(nameof(liveHand));

            if (liveHand.StartHandLive.IsTourney) 
                return true;

            if (trial != null && trial.IsActive) 
                return true;
            
            // When a straddle is present, it replaces the big blind as the amount compared against
            // the license cap.
            var bbAmount = liveHand.StartHandLive.HasStraddle
                ? liveHand.StartHandLive.Straddle
                : liveHand.StartHandLive.BBAmount;

            // A cap of int.MaxValue means no stake limit. With a cap of 100, a 100 blind passes
            // but a 200 straddle is rejected.
            return license != null 
                ? license.NlCashMaxBb == int.MaxValue || bbAmount <= license.NlCashMaxBb 
                : false;
        }

        public static bool IsHhSavingAllowed(LiveHandActions liveHand, 
            PokerMasterSubscriptionInfo license, PokerMasterTrialInfo trial)
        {
            if (liveHand == null) 
                throw new ArgumentNullException(nameof(liveHand));

            // Here a trial must also allow manual mining; being active is not enough.
            if (trial != null && trial.IsActive && trial.IsManualMiningAllowed)
                return true;

            if (liveHand.StartHandLive.HasHero) 
                return true;

            return license != null ? license.IsManualMiningEnabled : false;
        }
        
        public static bool IsMiningImportAllowed(PokerMasterSubscriptionInfo license, PokerMasterSubscriptionInfo trial)
        {
            return license != null && license.IsManualMiningEnabled;
        }

        public static bool IsDynamicsEnabled(PokerMasterSubscriptionInfo license,
            PokerMasterTrialInfo trial)
        {
            if (trial != null && trial.IsActive)
                return true;

            if (license != null) 
                return license.IsDynamicsEnabled;

            return false;
        }

        /// <summary>
        /// Uses the same rule as IsHhSavingAllowed, but on a stored hand, and any active trial is
        /// enough without the manual-mining flag.
        /// </summary>
        public static bool HitsLicense(Hand hand, PokerMasterSubscriptionInfo license, PokerMasterTrialInfo trial)
        {
            if (trial != null && trial.IsActive)
                return true;

            if (hand.HasHero)
                return true;
            
            return license != null ? license.IsManualMiningEnabled : false;
        }
    }
}
