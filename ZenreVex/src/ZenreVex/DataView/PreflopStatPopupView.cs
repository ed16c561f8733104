/*
 * Builds parts of a preflop stat popup: a preflop range diagram block, a next-villain-actions row
 * that switches to a big blind raise/check readout against limps, and an expandable bet sizing
 * table. Each method either returns or adds WPF elements to the popup, or fills a grid passed in
 * by the caller. All of them read the shared Data, Context, Filter and FilterId of the base popup
 * view.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ObteTia;

namespace ZenreVex.DataView
{
	public partial class PreflopStatPopupView : StatPopupView
	{
		/// <summary>
		/// The diagram always uses the largest allowed size. When both alternative range settings
		/// are on, it returns two diagrams side by side that differ only in the last constructor
		/// flag. Otherwise it returns a single diagram built with default arguments.
		/// </summary>
		private FrameworkElement GetContentForDiagram()
		{
			PreflopDiagramOptions preflopDiagramOptions = new PreflopDiagramOptions
			{
				SizeId = PreflopDiagramAllowedSizes.GetMaxSize().Id,
				FilterId = FilterId
			};

			// Both settings must be enabled; if only one is enabled, the code falls through to the
			// single diagram.
			if (ConfigPreflopDiagram.I.DisplayAlternativeRangeInStatInfo &&
			    ConfigPreflopDiagram.I.SeparateAlternativeRangeInStatInfo)
			{
				return this.AddHorizontalStackPanel()
				           .WithChildren(new PreflopDiagramViewLogical(preflopDiagramOptions, Data, Context, false, 0, true)
					                         .GetRootView()
					                         .PackIntoClippingBorder(),
				                         new PreflopDiagramViewLogical(preflopDiagramOptions, Data, Context, false, 0, false)
					                         .GetRootView()
					                         .PackIntoClippingBorder()
					                         .WithMargin(left: 16))
				           .AlignToLeft()
				           .WithMargin(top: 8);
			}

			return this.AddChild(new PreflopDiagramViewLogical(preflopDiagramOptions, Data, Context)
			                     .GetRootView()
			                     .PackIntoClippingBorder()
			                     .WithMargin(top: 8)
			                     .AlignToLeft());
		}

		protected void AddNextVillainActionsConsideringLimpFilter(Grid grid, int row)
		{
			// The limp-specific row is used only when the filter consists solely of preflop call
			// actions and villain bet/check opportunities exist. Every other case uses the generic
			// AddNextVillActions.
			if (Filter.ContainsOnlyPreflopCallActions())
			{
				var nexActionsStatDatas = Data.StatData.NextActionsStatDatas;

				// The comparison with true makes a null NextActionsStatDatas count as false, so
				// the generic path runs.
				if (nexActionsStatDatas?.HasVillBetCheckOpps == true)
				{
					grid.AddChild(TitleTextBlock("Next Villain Actions"), 0, row);

					grid.AddChild(TitleTextBlock("RX").WithMargin(left: 16), 1, row);
					// Shows the raise value, a slash, then the check value, with the against-limp
					// opportunities passed as the sample count.
					grid.AddChild(StatTextBlock($"{nexActionsStatDatas.NextVillOnBBRaiseAgainstLimp.ValueString}/{nexActionsStatDatas.NextVillOnBBCheckAgainstLimp.ValueString}",
					                            nexActionsStatDatas.NextVillOnBBAgainstLimpOpps),
					              2,
					              row);
				}
				else
				{
					AddNextVillActions(grid, row);
				}
			}
			else
			{
				AddNextVillActions(grid, row);
			}
		}

		/// <summary>
		/// Adds nothing when the filter has no bet sizing options or when the bet sizing data set
		/// is null. Options with zero cases are skipped.
		/// </summary>
		protected void AddBetSizing()
		{
			List<BetSizingOption> betSizingOptions = Filter.GetBetSizingOptions();
			if (betSizingOptions.Count == 0)
			{
				return;
			}

			Grid grid = new Grid().AddColumns(4);
			bool addedStackPanel = false;
			int row = 0;

			if (Data.StatData.BetSizingDataSet != null)
			{
				foreach (var betSizingOption in betSizingOptions)
				{
					StatValue betSizingStatValue = Data.StatData.BetSizingDataSet.GetStatValue(betSizingOption.IdShort);
					if (betSizingStatValue.Cases == 0)
					{
						continue;
					}

					// The expander is attached only on the first option that has cases. This keeps
					// a section whose options are all empty from appearing at all, while later
					// rows still go into the same grid.
					if (!addedStackPanel)
					{
						this.AddChild(grid.PackedIntoExpander(GetHeaderTextBlock("Bet Sizing"))
						                  .SaveExpansionState(ConfigPopupsOnStats.I, nameof(ConfigPopupsOnStats.IsBetSizingsExpanded)))
						    .WithMargin(top: 8);
						addedStackPanel = true;
					}

					// Rows are added only for options that are shown, so row indices stay
					// contiguous.
					grid.AddRows(1);
					grid.AddChild(TitleTextBlock(betSizingOption.Description),
					              0,
					              row).AlignLeftCenter();

					TextBlock stat = StatTextBlock(betSizingStatValue.ValueString, betSizingStatValue.Opps);

					// Hovering the value shows a preflop diagram limited to this bet sizing.
					stat.WithPreflopDiagramOnHover(new PreflopDiagramOptions { FilterId = FilterId },
					                               Data,
					                               Context,
					                               betSizingId: betSizingOption.IdShort);

					grid.AddChild(stat.WithMargin(left: 8).AlignLeftCenter(),
					              1,
					              row);

					NextHerosActionsStatData nextHerosAction = Data.StatData.BetSizingDataSet.GetNexHerosAction(betSizingOption.IdShort);

					// Hero follow-up columns appear only when a next-hero-action entry exists for
					// this sizing; otherwise columns 2 and 3 stay empty. FCR shows
					// fold/call/raise, with the fold opportunities as the sample count. BX shows
					// bet/check, with the check opportunities as the sample count.
					if (nextHerosAction != null)
					{
						grid
							.AddChild(StatTextBlock("→ FCR",
							                        $"{nextHerosAction.HeroFoldsValue.ValueString}/{nextHerosAction.HeroCallsValue.ValueString}/" +
							                        $"{nextHerosAction.HeroRaisesValue.ValueString}",
							                        nextHerosAction.HeroFoldsValue.Opps),
							          2,
							          row)
							.WithMargin(left: 8);

						grid.AddChild(StatTextBlock("BX",
						                            $"{nextHerosAction.HeroBetsValue.ValueString}/{nextHerosAction.HeroChecksValue.ValueString}",
						                            nextHerosAction.HeroChecksValue.Opps),
						              3,
						              row)
						    .WithMargin(left: 16);
					}

					row += 1;
				}
			}
		}
	}
}
