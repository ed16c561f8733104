/*
 * Carries the settings and shared objects a statistics view needs: which kind of view it is, the
 * HUD and popup profiles, the chosen player and the event aggregators. Callers copy it with Clone,
 * optionally adjusting the copy through actions, or change it in place with the fluent
 * TableStatsMode, WithPlayer and HudOnHero methods, which return the same instance. NoteGroups and
 * IsPackPurchased compute their data on first use and cache it in private fields that Clone does
 * not copy, so a copy rebuilds them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Hud;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.RangeResearch;
namespace ZenreVex.DataView
{
	public class StatisticsViewContext : global::Common.ICloneable<StatisticsViewContext>
	{
		public HudViewLogical HudViewLogical;
		/// <summary>
		/// Player has a private setter, so outside code sets it through WithPlayer, which also
		/// updates IsHerosStatistics.
		/// </summary>
		private Nullable<NicknameRoom> player = default;
		public Nullable<NicknameRoom> Player
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return player;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private set
			{
				player = value;
			}
		}
		public TableHudManager TableHudManager;
		public bool IsHud;
		private bool isRangeResearchSingleStatReport = false;
		public bool IsRangeResearchSingleStatReport
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return isRangeResearchSingleStatReport;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				isRangeResearchSingleStatReport = value;
			}
		}
		private bool isRangeResearchReport = false;
		public bool IsRangeResearchReport
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return isRangeResearchReport;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				isRangeResearchReport = value;
			}
		}
		public bool IsMainPopup;
		public bool IsAssignedPopup;
		public bool IsStatsPopup;
		public bool IsOpenedFromPlayersList;
		private bool isAttachedRangeReseachReport = false;
		public bool IsAttachedRangeReseachReport
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return isAttachedRangeReseachReport;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				isAttachedRangeReseachReport = value;
			}
		}
		public HudProfile HudProfile;
		public PopupProfile PopupProfile;
		public bool IsEditorsPreview;
		public bool IsInnerPopup;
		public bool IsReplayer;
		public Filter RangeResearchReportCustomFilter
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// A filter is returned only for a range research report built with a custom
				// filter; RangeReseachReport must be set whenever IsRangeResearchReport is true.
				if (!IsRangeResearchReport)
				{
					return null;
				}
				if (!RangeReseachReport.IsCustomFilterReport)
				{
					return null;
				}
				return RangeReseachReport.CustomFilter;
			}
		}
		public bool IsAnonimousTable;
		public bool IsHudOnHero;
		/// <summary>
		/// Cache for NoteGroups; once it is filled, later changes to HudProfile or PopupProfile are
		/// not reflected in it.
		/// </summary>
		private System.Collections.Generic.List<NoteGroup> noteGroups = null;
		public bool IsPopupProfilePreview;
		public bool IsDynamicHudEnabled;
		public bool IsPositionalHudEnabled;
		public List<NoteGroup> NoteGroups
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				if (noteGroups != null)
				{
					return noteGroups;
				}
				noteGroups = GetNoteGroups().ToList();
				return noteGroups;
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IEnumerable<Popup> GetPopupsFromProfiles()
		{
			// Yields at most two popups, the HUD profile's first and then the popup profile's,
			// skipping a null profile and a profile without a popup; with only PopupProfile set,
			// for example, it gives one popup.
			IEnumerable<IHasPopup> profiles = new List<IHasPopup>
			{
				HudProfile,
				PopupProfile
			}.Where(x => x != null);
			return profiles.Select(x => x.Popup).Where(x => x != null);
		}
		public RangeReport RangeReseachReport;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IEnumerable<NoteGroup> GetNoteGroups()
		{
			// Each popup contributes its own note containers, and no duplicates are removed across
			// the two popups.
			return GetPopupsFromProfiles().SelectMany(x => x.GetAllNotesContainersDistinct()).Select(x => x.NoteGroup);
		}
		public bool IsLive;
		public bool IsHerosStatistics;
		public bool IsTableStatsMode;
		public PlayerStatisticsData TablePsd;
		public Common.ISwitchProfileDialogObserver ISwitchProfileDialogObserver;
		public bool IsHerosStatisticsMode;
		public NicknameRoom HeroPlayer;
		public bool IsRestrictionsApplied;
		public bool IsStatisticsProhibited;
		public bool IsPreflopChartsRestricted;
		/// <summary>
		/// Cache of active pack ids for IsPackPurchased; it stays null while license data is
		/// unavailable.
		/// </summary>
		private HashSet<string> hashSet = null;
		public FiltersDataChangedEventAggregator FilterStatDataEventAggregator;
		public DisplayDataChangedEventAggregator DisplayDataEventAggregator;
		public PlayerBadgeActivatedEventAggregator BadgeActivatedEventAggregator;
		public PlayerBadgeDeactivatedEventAggregator BadgeDeactivatedEventAggregator;
		public ExpressionStatChangedEventAggregator ExpressionEventAggregator;
		public PlayerStacksizeDataChangedEventAggregator PlayerStacksizeDataChangedEventAggregator;
		public PlayerInHand PlayerOnPrefferedSeat;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public StatisticsViewContext Clone(params Action<StatisticsViewContext>[] actions)
		{
			// The actions run in order on the copy, so they leave the original untouched; for
			// example, Clone(c => c.HudOnHero()) gives a copy with IsHudOnHero set to true.
			StatisticsViewContext copy = Clone();
			foreach (var action in actions)
			{
				action(copy);
			}
			return copy;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public StatisticsViewContext Clone()
		{
			// Shallow member-by-member copy of every stored setting except the two caches; any
			// object held by reference is shared with the original, not duplicated.
			return new StatisticsViewContext
			{
				HudViewLogical = HudViewLogical,
				TableHudManager = TableHudManager,
				IsHud = IsHud,
				IsRangeResearchReport = IsRangeResearchReport,
				IsRangeResearchSingleStatReport = IsRangeResearchSingleStatReport,
				IsMainPopup = IsMainPopup,
				IsStatsPopup = IsStatsPopup,
				HudProfile = HudProfile,
				PopupProfile = PopupProfile,
				IsEditorsPreview = IsEditorsPreview,
				FilterStatDataEventAggregator = FilterStatDataEventAggregator,
				DisplayDataEventAggregator = DisplayDataEventAggregator,
				BadgeDeactivatedEventAggregator = BadgeDeactivatedEventAggregator,
				BadgeActivatedEventAggregator = BadgeActivatedEventAggregator,
				ExpressionEventAggregator = ExpressionEventAggregator,
				PlayerOnPrefferedSeat = PlayerOnPrefferedSeat,
				IsRestrictionsApplied = IsRestrictionsApplied,
				IsStatisticsProhibited = IsStatisticsProhibited,
				IsInnerPopup = IsInnerPopup,
				IsHerosStatisticsMode = IsHerosStatisticsMode,
				HeroPlayer = HeroPlayer,
				ISwitchProfileDialogObserver = ISwitchProfileDialogObserver,
				IsTableStatsMode = IsTableStatsMode,
				Player = Player,
				IsAnonimousTable = IsAnonimousTable,
				IsHudOnHero = IsHudOnHero,
				IsPopupProfilePreview = IsPopupProfilePreview,
				IsHerosStatistics = IsHerosStatistics,
				RangeReseachReport = RangeReseachReport,
				IsReplayer = IsReplayer,
				IsLive = IsLive,
				IsAssignedPopup = IsAssignedPopup,
				IsPreflopChartsRestricted = IsPreflopChartsRestricted,
				IsDynamicHudEnabled = IsDynamicHudEnabled,
				IsPositionalHudEnabled = IsPositionalHudEnabled,
				TablePsd = TablePsd,
				IsOpenedFromPlayersList = IsOpenedFromPlayersList,
				IsAttachedRangeReseachReport = IsAttachedRangeReseachReport,
				PlayerStacksizeDataChangedEventAggregator = this.PlayerStacksizeDataChangedEventAggregator
			};
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsPackPurchased(string packId)
		{
			if (hashSet == null)
			{
				// The first call made while license data is available fills the cache. While the
				// license or pack info is null, the lookup is retried on each call and the answer
				// is false.
				ClientServerCommon.LicenseInfoAnswer licenseInfo = LicenseProvider.LicenseInfoAnswer;
				ClientServerCommon.PurchasedPacksInfo packsInfo = licenseInfo?.PurchasedPacksInfo(LicenseProvider.Decryptor);
				hashSet = packsInfo?.GetActivePacksIds().ToHashSet();
			}
			return hashSet?.Contains(packId) ?? false;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public StatisticsViewContext TableStatsMode(bool toActivate = true)
		{
			// Changes this instance rather than a copy; call it on a Clone result to leave the
			// original unchanged.
			IsTableStatsMode = toActivate;
			return this;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public StatisticsViewContext WithPlayer(Nullable<NicknameRoom> player)
		{
			Player = player;
			// Hero statistics apply only when a player is given and its nickname equals the
			// configured hero name for its room; passing null clears both Player and the flag.
			IsHerosStatistics = player.HasValue && Equals(player.Value.Nickname, ConfigHeronames.I.GetHeroname(player.Value.Room));
			return this;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public StatisticsViewContext HudOnHero(bool value = true)
		{
			// Like the other fluent setters, it returns this so calls can be chained, for example
			// ctx.Clone().WithPlayer(p).HudOnHero().
			IsHudOnHero = value;
			return this;
		}
	}
}
