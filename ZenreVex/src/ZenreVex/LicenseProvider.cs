/*
 * Decides whether a parsed poker hand is covered by the user's trial or subscription, whether a
 * nickname check is needed, and which content packs the license covers. State sits in public
 * static fields (license answer, trial answer, decryptor, nickname lists) that other code sets;
 * until the answers are set, the checks return false or yield nothing. The answers are decrypted
 * again on every call. The first Hits overload reads the static answers, while the second takes
 * already decrypted info and adds a free tier for small stakes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ClientServerCommon;
using Common;
using ZenreVex.Common;
using ZenreVex.License;
using ZenreVex.Model;
using ZenreVex.Poker;
using JetBrains.Annotations;

namespace ZenreVex
{
    public partial class LicenseProvider
    {
        /// <summary>
        /// Encrypted license answer; while null, the first Hits overload returns false unless an
        /// active trial applies.
        /// </summary>
        public static LicenseInfoAnswer LicenseInfoAnswer;
        public static TrialInfoAnswer TrialInfoAnswer;

        /// <summary>
        /// Set of active pack ids, filled by IsPackPurchased and rebuilt only while it is still
        /// null, so a later change to LicenseInfoAnswer does not reach it.
        /// </summary>
        [CanBeNull] private static HashSet<string> activePacksIds;
        /// <summary>
        /// Decryptor used by the pack methods; the first Hits overload uses the registered
        /// IEncryptedMessageSender's decryptor instead.
        /// </summary>
        public static RSACryptoServiceProvider Decryptor;

        public static List<NicknameRoom> AllowedNicknames = new List<NicknameRoom>();
        public static List<NicknameRoom> ProhibitedNickanmes = new List<NicknameRoom>();

        private static readonly object syncRoot = new object();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Hits(ParseAndProcess.Hand hand)
        {
            var decryptor = Workflow.Get<IEncryptedMessageSender>().Decryptor;
            if (TrialInfoAnswer != null)
            {
                // An active trial that has not yet ended accepts every hand, before any stake
                // limit is checked.
                TrialInfo trialInfo = TrialInfoAnswer.TrialInfo(decryptor);

                if (trialInfo.IsActive && trialInfo.DateEnds > DateTime.Now)
                    return true;
            }

            if (LicenseInfoAnswer == null)
            {
                return false;
            }

            var subscriptionInfo = LicenseInfoAnswer.SubscriptionInfo(decryptor);
            if (subscriptionInfo.IsActive && subscriptionInfo.DateEnds > DateTime.Now)
            {
                // Tournament buy-ins are scaled to cents, e.g. a 5.50 buy-in becomes 550 and
                // passes a MaxBuyinInCents of 1000.
                if (hand.IsTourney)
                    return hand.TournamentInfo.BuyIn * 100.0 <= subscriptionInfo.MaxBuyinInCents;

                // Cash hands compare the big blind times 100 with the limit or no-limit cap, e.g.
                // a 0.50 big blind gives 50.
                return hand.BBAmount * 100 <= (hand.IsLimit ? subscriptionInfo.LimCashMaxBb : subscriptionInfo.NlCashMaxBb);
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Hits(ParseAndProcess.Hand hand, TrialInfo trialInfo, SubscriptionInfo subscriptionInfo)
        {
            // Either argument may be null; a null trial or subscription is treated as absent.
            if (trialInfo != null && trialInfo.IsActive)
            {
                if (trialInfo.DateEnds > DateTime.Now)
                    return true;
            }

            if (subscriptionInfo != null && subscriptionInfo.IsActive && subscriptionInfo.DateEnds > DateTime.Now)
            {
                if (hand.IsTourney)
                    return hand.TournamentInfo.BuyIn * 100.0 <= subscriptionInfo.MaxBuyinInCents;

                return (hand.IsLimit ? hand.BBAmount * 100 <= subscriptionInfo.LimCashMaxBb : hand.BBAmount * 100 <= subscriptionInfo.NlCashMaxBb);
            }

            // With no valid trial or subscription, small stakes are free: buy-ins up to 9, limit
            // big blinds up to 1, no-limit big blinds up to 0.25; the tiny extra on each bound
            // lets values with rounding error pass, e.g. 0.2500000001.
            if (hand.IsTourney)
            {
                if (hand.TournamentInfo.BuyIn <= 9.001)
                    return true;
            }
            else if (hand.IsLimit)
            {
                if (hand.BBAmount <= 1.001)
                    return true;
            }
            else
            {
                if (hand.BBAmount <= 0.25001)
                    return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<bool> IsAllowedForAsync(Rooms room, string nickname, SubscriptionInfo subscriptionInfo)
        {
            // Unbound subscriptions pass at once; otherwise IsAllowedFor runs on a thread-pool
            // task. A null subscriptionInfo throws here.
            if (!subscriptionInfo.IsBoundToNickname)
                return true;
            var task = Task<bool>.Factory.StartNew(() => IsAllowedFor(room, nickname, subscriptionInfo));
            return await task;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("ReSharper", "ConstantConditionalAccessQualifier")]
        public static bool IsPackPurchased(string packId)
        {
            // If there is no license answer or no packs info, the chain yields null and the set
            // stays null, so the next call tries again.
            if (activePacksIds == null)
                activePacksIds =
                    LicenseInfoAnswer
                        ?.PurchasedPacksInfo
                        (
                            Decryptor
                        )
                        ?.GetActivePacksIds()
                        .ToHashSet();

            if (activePacksIds == null)
                return false;

            return activePacksIds.Contains(packId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<PurchasedPackageInfo> GetPurchasedPacksInfo()
        {
            // Runs only when enumerated: lifetime packs come first, then subscribed packs. Each
            // name is looked up in the filter repository by PackId, falling back to the raw id,
            // and GetOrThrow throws during enumeration if that repository is missing.
            var arrays = LicenseInfoAnswer?.PurchasedPacksInfo(Decryptor)?.PurchasedPacksIds;
            if (arrays != null)
                foreach (var lifetimePack in arrays)
                    yield return new PurchasedPackageInfo
                    {
                        IsLifetime = true,
                        Name = Workflow.GetOrThrow<Repository<Filter>>().ListObjects
                            .FirstOrDefault(x => x.PackId == lifetimePack)?.PackName ?? lifetimePack
                    };

            var lists = LicenseInfoAnswer?.PurchasedPacksInfo(Decryptor)?.SubscribedPacks;
            if (lists != null)
                foreach (var subscription in lists)
                    yield return new PurchasedPackageInfo
                    {
                        DaysLeft = subscription.DaysLeft,
                        Name = Workflow.GetOrThrow<Repository<Filter>>().ListObjects
                            .FirstOrDefault(x => x.PackId == subscription.PackId)?.PackName ?? subscription.PackId,
                        IsLifetime = false
                    };
        }
    }
}
