/*
 * Computes one combined blinds-versus-steal stat for the small and big blind of the current hand
 * and formats it for display. Update finds both blind players by position, uses the view's own
 * stats for the viewed player and cached stats for anyone else, and picks the stat that matches
 * the cell's action type. It combines the two players' values with the Calculate method for that
 * action, then writes the rounded value string, the opportunity count and the show-opportunities
 * flag into public fields. If either blind is missing or no value comes out, it returns early and
 * leaves those fields as they were.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Poker;
using PokerStatisticsData = ZenreVex.DataModel.PlayerStatisticsData;
using StatData = ZenreVex.DataModel.StatData;
using GameTypeStatData = ZenreVex.DataModel.GameTypeStatData;
using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex.DataView
{
	public partial class BlindsToStealBbSbViewLogical : FrameworkElementLogical
	{
        private PsdCache _psdCache;
		public FontOptions Font;

		public FontOptions VsHeroFont;

		public string StatValueString;
		public bool ShowOpportunities;
		public int Opportunities;
		public FontOptions OpportunitiesFontOptions;

		//vs HERO
		public bool ShowVsHeroStatValue;
		public bool SubstituteByVsHero;
		public bool ShowVsHeroOpportunities;
		public string StatValueStringVsHero;
		public int OpportunitiesVsHero;

        private StatisticsViewData _viewData;
        private StatisticsViewContext _context;
        private double Opacity;
        private double _vsHeroOpacity;

        public void Update(Model.BlindsVsStealCellContent cellContent, StatisticsViewData data, StatisticsViewContext context)
        {
            _viewData = data;
            _context = context;

            // The blinds are read from this hand, so there is nothing to compute without it.
            if (_viewData.CurrentHand == null)
                throw new InvalidOperationException("CurrentHand can't be null");

            var sb = _viewData.CurrentHand.FindPlayer(Positions.SB)?.Nickname.ToNicknameRoom(_viewData.CurrentHand.Room);
            var bb = _viewData.CurrentHand.FindPlayer(Positions.BB)?.Nickname.ToNicknameRoom(_viewData.CurrentHand.Room);

            // Returns before any display field is touched, so the cell keeps its previous values.
            if (!sb.HasValue || !bb.HasValue)
                return;

            // When a blind is the viewed player, the view's stats are reused instead of fetched
            // from the cache.
            var sbData = object.Equals(sb.Value, _viewData.Player) ? _viewData.Psd : _psdCache.GetPsd(sb.Value);
            var bbData = object.Equals(bb.Value, _viewData.Player) ? _viewData.Psd : _psdCache.GetPsd(bb.Value);

            var statSb = sbData.GetGameTypeData(_viewData.GameTypeOption.Id)?.GetRequiredStatData(RequiredStatsHelper.GetBlindsVsStealSbStat(cellContent.ActionType));
            var statBb = bbData.GetGameTypeData(_viewData.GameTypeOption.Id)?.GetRequiredStatData(RequiredStatsHelper.GetBlindsVsStealBbStat(cellContent.ActionType));
            var sbGtData = sbData.GetGameTypeData(_viewData.GameTypeOption.Id);
            var bbGtData = bbData.GetGameTypeData(_viewData.GameTypeOption.Id);

            double? currentValue = null;

            switch (cellContent.ActionType)
            {
                case ActionTypes.Fold:
                    currentValue = CalculateFold(statBb?.StatValue?.Value, statSb?.StatValue?.Value);
                    break;
                case ActionTypes.Call:
                    // Call gets the current fold-to-steal values against the button for each
                    // blind, plus the call target stats for each blind.
                    currentValue = CalculateCall(
                        bbGtData?.GetRequiredStatData(RequiredStats.FoldToStealBBvsBTN)?.StatValue?.Value,        //current value for player bb
                        sbGtData?.GetRequiredStatData(RequiredStats.FoldToStealSBvsBTN)?.StatValue?.Value,        //current value for player sb
                        statBb?.StatValue?.Value,                                                                 //target value for player bb
                        statSb?.StatValue?.Value                                                                  //target value for player sb
                        );
                    break;
                case ActionTypes.Raise:
                    currentValue = CalculateRaise(statBb?.StatValue?.Value, statSb?.StatValue?.Value);
                    break;
            }

            // Null covers an action type outside the switch, or a Calculate method that produced
            // no value.
            if (!currentValue.HasValue)
                return;

            // Takes the smaller sample of the two blinds; for example, 40 and 12 opportunities
            // give 12.
            Opportunities = Math.Min(statSb.Opportunities, statBb.Opportunities);
            // Values at or below the configured limit keep one decimal and larger ones are whole
            // numbers; with a limit of 10, 7.46 shows as 7.5 and 23.6 as 24.
            var value = currentValue.Value <= ConfigDataViewGeneral.I.MaxValueToDisplayOneDecimal ? Math.Round(currentValue.Value, 1) : Math.Round(currentValue.Value);
            StatValueString = StatValueHelper.AddPrecedingZeroIfNeeded(value.ToString(CultureInfo.InvariantCulture), context);
            // Opportunities show only for small samples, and in the HUD only when the HUD setting
            // also allows them.
            ShowOpportunities = Opportunities <= ConfigDataViewGeneral.I.MaxOppsToShowOpps && (!context.IsHud || ConfigHudDataView.I.ShowOpportunities);
        }
    }
}
