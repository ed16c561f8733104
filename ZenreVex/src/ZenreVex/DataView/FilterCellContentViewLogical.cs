/*
 * Turns one filter statistic into the text shown in a stats table cell, along with its hover or
 * click popups. Update reads the statistic for the cell's entity and fills the public display
 * fields: value strings, opportunity counts, opacities, fonts and the vs-hero flags.
 * UpdateRootView and GetRootView then render those fields as runs in a TextBlock, so Update must
 * run before either of them. The two change handlers recompute state and set RequiresUpdate so the
 * view is redrawn.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView.LogicalTree.Helpers;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	public partial class FilterCellContentViewLogical : FrameworkElementLogical, IAssignPopupHelper
	{
		#region Private Fields

		private readonly	int							tableId;
		private readonly	int							rowIndex;
		private readonly	int							columnIndex;
		private readonly	int							contentIndex;
		/// <summary>
		/// Used by Update for the lock and restriction checks, by GetFilterPopup for the
		/// description view, and by ToString.
		/// </summary>
		private readonly	Filter						filter;

		public				FontOptions					Font;
		public				FontOptions					VsHeroFont;
		public				string 						StatValueString;

		public				bool 						ShowOpportunities;
		public				int 						Opportunities;
		public				FontOptions					OpportunitiesFontOptions;

		public				bool						ShowVsHeroStatValue;
		public				bool						SubstituteByVsHero;
		public				bool						ShowVsHeroOpportunities;

		public				string 						StatValueStringVsHero;
		public				int 						OpportunitiesVsHero;

		private				StatCellContent				cellContent;
		private				StatisticsViewData			viewData;
		private				StatisticsViewContext        viewContext;

		/// <summary>
		/// Opacity of the main value and its opportunity count; vsHeroOpacity is the same for the
		/// vs-hero value, and each is dimmed separately for a small sample.
		/// </summary>
		private				double						Opacity;
		private				double						vsHeroOpacity;
		/// <summary>
		/// Set by Update and read by AssignPopup, so that a statistic hidden by restrictions gets
		/// no default popup.
		/// </summary>
		private				bool						isHiddenByRestrictions;

		#endregion

		#region Update

		/// <summary>
		/// Recomputes every display field from the cell description and the current data,
		/// overwriting the previous results. It copies the fonts so that changing their colours
		/// never touches the shared FontOptions of the cell description.
		/// </summary>
		public void Update(	StatCellContent statCellContent,        StatisticsViewData		data, StatisticsViewContext context)
		{
			viewData = data;
			viewContext = context;

			Font = (statCellContent.FontOptions ?? FontOptions.Default).Clone();
			VsHeroFont = Font.Clone();
			VsHeroFont.IsUnderlined = true;

			VerticalAlignment =		statCellContent.VerticalAlignment;
			HorizontalAlignment =	statCellContent.HorizontalAlignment;

			cellContent = statCellContent;

			// Filters that depend on the board or on hole cards are hidden while restrictions are
			// applied. This also forces statData to null below.
			isHiddenByRestrictions = viewContext.IsRestrictionsApplied && filter != null && (filter.DependsOnBoard() || filter.DependsOnHoleCardsPs());
			StatData statData = isHiddenByRestrictions ? null : data.GameTypeStatData?.GetStatData(statCellContent.EntityId);

			// Missing data, a missing filter, or a locked filter whose pack is not purchased all
			// show a dimmed "--" and turn off every extra part.
			if (statData == null || filter is null || filter.IsLocked && !context.IsPackPurchased(filter.PackId))
			{
				StatValueString		= "--";
				Opacity = ConfigDataViewGeneral.I.StatOpacityInCaseOfSmallSample;
				ShowOpportunities = ShowVsHeroStatValue = SubstituteByVsHero = ShowVsHeroOpportunities = false;
				Opportunities = OpportunitiesVsHero = 0;
				StatValueStringVsHero = null;
			}
			else
			{
				Opacity = vsHeroOpacity = 1.0;
				// A value with fewer opportunities than the threshold is drawn with the
				// small-sample opacity instead of full opacity.
				if (statData.Opportunities < ConfigDataViewGeneral.I.MaxOppsToEnableStatOpacity)
					Opacity = ConfigDataViewGeneral.I.StatOpacityInCaseOfSmallSample;

				var statValue = StatValueHelper.GetStatValue(statData.Cases, statData.Opportunities);
				StatValueString		= StatValueHelper.AddPrecedingZeroIfNeeded(statValue.ValueString, context);
				Opportunities		= statValue.Opps;
				// Counts are shown only for small samples, at or below MaxOppsToShowOpps, and in a
				// HUD only when the HUD setting allows them.
				ShowOpportunities	= statValue.Opps <= ConfigDataViewGeneral.I.MaxOppsToShowOpps && (!context.IsHud || ConfigHudDataView.I.ShowOpportunities);
				OpportunitiesFontOptions = new FontOptions
				{
					FontSize   = ConfigDataViewGeneral.I.OppsFontSize,
					Foreground = ConfigDataViewGeneral.I.OppsForegroundBrush,
				};

				var statValueVsHero		= StatValueHelper.GetStatValue(statData.VsHeroCases, statData.VsHeroOpps);
				// The vs-hero value is added beside the main value only if it exists, the cell
				// allows it, the HUD or popup setting enables it, and its sample reaches that
				// setting's minimum.
				ShowVsHeroStatValue		= statValueVsHero.Value != null && !cellContent.DoNotShowVsHeroStatInScopes && (context.IsHud ? ConfigHudDataView.I.ShowAutoVsHero : ConfigPopupDataView.I.ShowAutoVsHero) && statValueVsHero.Opps >= (context.IsHud ? ConfigHudDataView.I.MinOppsToShowAutoVsHero : ConfigPopupDataView.I.MinOppsToShowAutoVsHero);
				OpportunitiesVsHero		= statValueVsHero.Opps;

				if (OpportunitiesVsHero < ConfigDataViewGeneral.I.MaxOppsToEnableStatOpacity)
					vsHeroOpacity = ConfigDataViewGeneral.I.StatOpacityInCaseOfSmallSample;

				// Substitution replaces the main value with the vs-hero value completely. It uses
				// its own minimum sample and never applies in hero statistics mode.
				SubstituteByVsHero		= !viewContext.IsHerosStatisticsMode && statValueVsHero.Value != null && !cellContent.DoNotSubstituteByVsHeroStat && (context.IsHud ? ConfigHudDataView.I.ShowAutoVsHero : ConfigPopupDataView.I.ShowAutoVsHero) && statValueVsHero.Opps >= (context.IsHud ? ConfigHudDataView.I.MinOppsToSubstituteByAutoVsHero : ConfigPopupDataView.I.MinOppsToSubstituteByAutoVsHero);
				ShowVsHeroOpportunities = statValueVsHero.Opps <= ConfigDataViewGeneral.I.MaxOppsToShowOpps && (!context.IsHud || ConfigHudDataView.I.ShowOpportunities);
				StatValueStringVsHero = StatValueHelper.AddPrecedingZeroIfNeeded(statValueVsHero.ValueString, context);
			}

			// Colour ranges change only the foreground. When GetColor gives null, the colour from
			// the cell font is kept.
			if (statCellContent.ColorRanges != null && statCellContent.ColorRanges.Count > 0)
			{
				// While restrictions are applied, only cells without a dependency are coloured,
				// and only by their first two ranges. The dependency branch below therefore always
				// uses the full list.
				if (statCellContent.ColorRangesDependancyId == 0 || !context.IsRestrictionsApplied)
				{
					// With no dependency, each value is coloured by its own number; statData is
					// null in the "--" case, so the colour is looked up for a null value.
					if (statCellContent.ColorRangesDependancyId == 0)
					{
						Font.Foreground =
						ColorRangesHelper.GetColor((context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges), statData?.StatValue?.Value) ??
						Font.Foreground;

						VsHeroFont.Foreground =
						ColorRangesHelper.GetColor((context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges), statData?.VsHeroStatValue?.Value) ??
						VsHeroFont.Foreground;
					}
					else
					{
						// With a dependency, both fonts get the colour of the other statistic's
						// value, looked up by ColorRangesDependancyId.
						Font.Foreground =
						ColorRangesHelper.GetColor((context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges), viewData.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble()) ??
						Font.Foreground;

						VsHeroFont.Foreground =
						ColorRangesHelper.GetColor((context.IsRestrictionsApplied ? statCellContent.ColorRanges.Take(2).ToList() : statCellContent.ColorRanges), viewData.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)?.StatValueDouble()) ??
						VsHeroFont.Foreground;
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the TextBlock content from the fields set by Update. Clearing the inlines first
		/// keeps repeated calls from appending duplicate runs.
		/// </summary>
		public override FrameworkElement UpdateRootView(FrameworkElement rootView)
		{
			var textBlock = (TextBlock) rootView;

			textBlock.Inlines.Clear();

			if (!viewContext.IsRangeResearchReport)
				StatNoteMarkerVisibilityController.SetStatNoteMarkerVisibilityController(textBlock, new StatNoteMarkerVisibilityController(textBlock, viewData, cellContent.EntityId,
																					tableId, rowIndex, columnIndex, contentIndex));

			// For example, a vs-hero value "30" with 8 opportunities renders as " 30" underlined,
			// followed by "8".
			if (SubstituteByVsHero)
			{
				textBlock.Inlines.Add(			new Run(" "+ StatValueStringVsHero).WithFontOptions(VsHeroFont).WithForegroundOpacity(vsHeroOpacity));

				if (ShowVsHeroOpportunities)
					textBlock.Inlines.Add(		new Run(           OpportunitiesVsHero.ToString(CultureInfo.InvariantCulture)).WithFontOptions(OpportunitiesFontOptions).WithForegroundOpacity(vsHeroOpacity));
			}
			else
			{
				// Inline runs are needed only when extra parts follow the value. For example,
				// "25", 12 opportunities and vs-hero "30" with 8, in scopes mode, give
				// "25(12)(30(8))" with the "30(8)" part underlined.
				if (ShowOpportunities || ShowVsHeroStatValue)
				{
					textBlock.Inlines.Add(		new Run(StatValueString).WithFontOptions(Font).WithForegroundOpacity(Opacity));

					if (ShowOpportunities)
					{
						if (ConfigDataViewGeneral.I.IsOpportunitiesInScopes)
							textBlock.Inlines.Add(	new Run("("+ Opportunities.ToString(CultureInfo.InvariantCulture) +")").WithFontOptions(OpportunitiesFontOptions).WithForegroundOpacity(Opacity));
						else
							textBlock.Inlines.Add(	new Run(           Opportunities.ToString(CultureInfo.InvariantCulture)).WithFontOptions(OpportunitiesFontOptions).WithForegroundOpacity(Opacity));
					}

					if (ShowVsHeroStatValue)
					{
						textBlock.Inlines.Add(		new Run("(").WithFontOptions(Font).WithForegroundOpacity(vsHeroOpacity));
						textBlock.Inlines.Add(		new Run(StatValueStringVsHero).WithFontOptions(VsHeroFont).WithForegroundOpacity(vsHeroOpacity));

						if (ShowVsHeroOpportunities)
						{
							if (ConfigDataViewGeneral.I.IsOpportunitiesInScopes)
								textBlock.Inlines.Add(new Run("("+ OpportunitiesVsHero.ToString(CultureInfo.InvariantCulture) +")").WithFontOptions(OpportunitiesFontOptions).WithForegroundOpacity(vsHeroOpacity));
							else
								textBlock.Inlines.Add(new Run(           OpportunitiesVsHero.ToString(CultureInfo.InvariantCulture)).WithFontOptions(OpportunitiesFontOptions).WithForegroundOpacity(vsHeroOpacity));
						}

						textBlock.Inlines.Add(		new Run(")").WithFontOptions(Font).WithForegroundOpacity(vsHeroOpacity));
					}
				}
				else
				{
					// With nothing extra, plain Text is used, and the opacity is baked into the
					// foreground brush instead of into each run.
					textBlock.Text = StatValueString;
					textBlock.WithFontOptions(Font);
					textBlock.Foreground = (textBlock.Foreground?.ToString() ?? FontOptions.Default.Foreground).ToBrush(Opacity);
				}
			}

			return textBlock;
		}

		#endregion

		#region GetRootView

		/// <summary>
		/// Creates a new TextBlock and fills it. Fixing the line height to the font size with
		/// BlockLineHeight keeps the line height equal to the font size, whatever runs are mixed
		/// in.
		/// </summary>
		public override FrameworkElement GetRootView()
		{
			var textBlock = new TextBlock();
			UpdateRootView(textBlock);

			textBlock.LineHeight = Font.FontSize;
			textBlock.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
			
			return this.SetProperties(textBlock);
		}

		#endregion

		#region AssignPopup

		/// <summary>
		/// Wires popups to the element. An assigned popup opened on hover excludes every other
		/// popup; an assigned popup opened on click can sit alongside the default hover popup.
		/// </summary>
		public void AssignPopup(FrameworkElement element)
		{
			if (cellContent.IsPopupAssigned && cellContent.AssignedPopupId != 0 && !ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
			{
				// ReSharper disable once UnusedVariable
				var popupTreeController = new PopupTreeController(element, GetAssignedPopup, ConfigStatsPopupGeneral.HoverDelay(viewContext.IsHud));
				return;
			}

			// The default popup is skipped when the statistic is hidden by restrictions, or when
			// an assigned popup exists and the config hides the default one.
			if (!(isHiddenByRestrictions || cellContent.AssignedPopupId != 0 && ConfigStatsPopupGeneral.I.HideDefaultPopupIfAssigned))
			{
				// Opportunities is 0 for the "--" case as well as for an empty sample, so such
				// cells fall back to the filter description popup when a filter exists.
				if (Opportunities != 0)
				{
					// ReSharper disable once UnusedVariable
					var popupTreeController = new PopupTreeController(element, GetStatPopup, ConfigStatsPopupGeneral.HoverDelay(viewContext.IsHud));
				}
				else if (filter != null)
				{
					// ReSharper disable once UnusedVariable
					var popupTreeController = new PopupTreeController(element, GetFilterPopup, ConfigStatsPopupGeneral.HoverDelay(viewContext.IsHud));
				}
			}

			if (cellContent.IsPopupAssigned && cellContent.AssignedPopupId != 0 && ConfigStatsPopupGeneral.I.OpenAssignedPopupOnMouseClick)
				StatsTableCellPopupHelper.AssignPopupOnClick(element, cellContent.AssignedPopupId, viewData, viewContext.Clone(x => x.IsHud = false, x => x.IsAssignedPopup = true));
		}

		/// <summary>
		/// Returns null in a HUD whose popups are disabled. Otherwise the popup gets a cloned
		/// context marked as non-HUD and assigned.
		/// </summary>
		private Window GetAssignedPopup()
		{
			return viewContext.IsHud && ConfigHudGeneral.I.DisablePopups ? null :
				StatsTableCellPopupHelper.GetAssignedPopupWindow(cellContent.AssignedPopupId, viewData, viewContext.Clone().Do(x =>
				{
					x.IsHud = false;
					x.IsAssignedPopup = true;
				}));
		}

		/// <summary>
		/// Passes a copy of the view data that carries this cell's statistic, so the shared
		/// viewData is not changed.
		/// </summary>
		private Window GetStatPopup()
		{
			return viewContext.IsHud && ConfigHudGeneral.I.DisablePopups ? null :
				StatsTableCellPopupHelper.GetFilterStatPopupWindow(cellContent, viewData.Clone().WithStatData(viewData.GameTypeStatData.GetStatData(cellContent.EntityId)), viewContext.Clone(x => x.IsHud = false));
		}

		private Window GetFilterPopup()
		{
			return viewContext.IsHud && ConfigHudGeneral.I.DisablePopups ? null :
				PopupWindow.Create(filter.GetDescriptionView(true)).ToMoveWindowByLeftMouse(true).ToMoveByRightMouse(true).ToCloseOnRightClick(true, null);
		}

		#endregion

		#region OnColoraDependancyFilterDataChanged

		/// <summary>
		/// Recolours both fonts from the dependency statistic with the full range list.
		/// RequiresUpdate is set only when a colour was found and the check finds the font colours
		/// differ from it.
		/// </summary>
		public void OnColoraDependancyFilterDataChanged()
		{
			var color = ColorRangesHelper.GetColor(cellContent.ColorRanges, viewData.GameTypeStatData?.GetStatData(cellContent.ColorRangesDependancyId)?.StatValueDouble());
			if (color != null && (color != Font.Foreground || color != VsHeroFont?.Foreground))
			{
				Font.Foreground = color;

				if (VsHeroFont != null)
					VsHeroFont.Foreground = color;

				RequiresUpdate = true;
			}
		}

		#endregion

		#region OnFilterDataChanged

		/// <summary>
		/// Reruns Update with the last cell and context. When viewData has no statistic of its own,
		/// a copy holding this entity's statistic is passed; the copy then becomes viewData.
		/// </summary>
		public void OnFilterDataChanged()
		{
			Update(cellContent,
				viewData.StatData != null ? viewData : viewData.Clone().WithStatData(viewData.GameTypeStatData.GetStatData(cellContent.EntityId)),
				viewContext);

			RequiresUpdate = true;
		}

		#endregion

		#region ToString

		/// <summary>
		/// Produces, for example, "25 30h[name]", or "30h[name]" when substituting, where "h" marks
		/// the vs-hero value and "null" stands in for a missing filter.
		/// </summary>
		public override string ToString()
		{
			string result;
			if (SubstituteByVsHero)
				result = StatValueStringVsHero +"h";
			else
				result = StatValueString +" "+ (ShowVsHeroStatValue ? StatValueStringVsHero +"h" : null);

			return result + "[" + (filter?.Name ?? "null") + "]";
		}

		#endregion
	}
}
