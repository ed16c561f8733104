/*
 * Builds a poker hand plot as a WPF grid from a HandPlotInfo and a HandPlotOptions, and rebuilds
 * it whenever a player is highlighted. A rebuild clears the grid, then lays out a header, one row
 * per street, a showdown row and a row of link, copy and text buttons, adding each child view to
 * the grid before calling its Populate. A multi-value converter creates the view from two bound
 * values, and a string extension turns display text into a localization key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Common;
using ObteTia;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
public partial class HandPlotView : Grid, IHandPlotViewStateObserver
{
	/// <summary>
	/// Font presets shared by every HandPlotView and set once in the static constructor; they are
	/// public, static and not readonly, so assigning one changes it for all views.
	/// </summary>
	public static FontOptions TextFont;
	public static FontOptions SecondaryTextFont;
	public static FontOptions CaptionFont;
	public static FontOptions HighlightedTextFont;
	public static FontOptions HighlitedNicknameFont;
	public static FontOptions WonTextFont;
	public static FontOptions LostTextFont;
	public static FontOptions TitleFont;
	public static FontOptions ButtonsFont;
	private readonly HandPlotInfo handPlotInfo;
	private readonly HandPlotOptions options;
	private HandPlotHeaderView Header;
	public bool IsExpandedView;

	static HandPlotView()
	{
		var strongestTextColor = "white";
		var highlightedTextColor = "#31c95a";
		var highlightedLoseColor = "#ff1616";
		var secondaryTextColor = "#50FFFFFF";

		TextFont = new FontOptions(strongestTextColor, 16);
		SecondaryTextFont = new FontOptions(secondaryTextColor, 16);

		var captionTextColor = "#656565";
		CaptionFont = new FontOptions(captionTextColor, 14);

		HighlightedTextFont = new FontOptions(highlightedTextColor, 16);
		HighlitedNicknameFont = new FontOptions(highlightedTextColor, 16)
		{
			IsUnderlined = true,				
			UnderlineOffset = 3,
			UnderlineOpacity = 0.3,
		};
		WonTextFont = new FontOptions(highlightedTextColor, 14);
		LostTextFont = new FontOptions(highlightedLoseColor, 14);
		TitleFont = new FontOptions("white", 18)
		{
			IsBold = true
		};

		var neutralButtonTextColor = "#80FFFFFF";

		ButtonsFont = new FontOptions(neutralButtonTextColor, 14);
	}

	public void SwitchToCollapsedView()
	{
	    Children.Clear();
	    RowDefinitions.Clear();
	    ColumnDefinitions.Clear();

		PopuplateCollapsedView();
	}

	public void SwitchToExpandedView()
	{
		Children.Clear();
		RowDefinitions.Clear();
		ColumnDefinitions.Clear();

		PopuplateExpandedView();
	}

	/// <summary>
	/// Children and both definition collections are cleared first because the populate methods
	/// place each new child at RowDefinitions.Count - 1, so leftover rows would push the rebuilt
	/// layout below the old one.
	/// </summary>
	private void UpdateUi()
	{
		Children.Clear();
		RowDefinitions.Clear();
		ColumnDefinitions.Clear();

		if (options.IsExpandedView)
		{
			PopuplateExpandedView();
		}
		else
		{
			PopuplateCollapsedView();
		}
	}
	
	public void PopuplateCollapsedView()
	{
		this.AddRowsAutoHeight(3);

		Header = new HandPlotHeaderView(handPlotInfo, options, this);
		this.AddChild(Header, 0, 0).WithMargin(20, 20, 20, 20);
	    Header.Populate();
		// Each street appends its own auto-height row and goes into that row, so the order of
		// StreetInfos is the top-to-bottom order on screen.
		foreach (var street in handPlotInfo.StreetInfos)
		{
			this.AddRowAutoHeight();
			var streetView = new HandPlotStreetView(street, options, handPlotInfo, this);
			this.AddChild(streetView, 0, RowDefinitions.Count - 1);
			streetView.Populate();
		}

		var showdownView = new HandPlotShowdownView(handPlotInfo, options, this).WithMargin(20,20, 20, 20);
		this.AddRowAutoHeight();
		this.AddChild(showdownView, 0, RowDefinitions.Count - 1);
		showdownView.Populate();

		this.AddRowAutoHeight();

		var buttonsView = new Grid().WithMargin(20, 0, 20, 20);
		this.AddChild(buttonsView, 0, RowDefinitions.Count - 1);

		// The two auto-sized columns hold the link and copy buttons, and the star column gives the
		// text button the remaining width.
		buttonsView.AddColumn(GridUnitType.Auto);
		buttonsView.AddColumn(GridUnitType.Auto);
		buttonsView.AddColumn(GridUnitType.Star);
		buttonsView.AddChild(new HandPlotLinkButton(handPlotInfo), 0, 0);
		buttonsView.AddChild(new HandPlotCopyButton(handPlotInfo), 1, 0).WithMargin(8, 0, 0, 0);
		buttonsView.AddChild(new HandPlotTextButton(handPlotInfo), 2, 0).WithMargin(8, 0, 0, 0);
	}

	private void PopuplateExpandedView()
	{
		throw new NotSupportedException();
	}

	#region static methods
	public static FrameworkElement CreateCardsView(string cards)
	{
		return CreateCardsView(cards.GetCards());
	}

	public static FrameworkElement CreateCardsView(System.Collections.Generic.List<Card> cards)
	{
		var panel = new StackPanel { Orientation = Orientation.Horizontal };
		// Every card except the first gets a 5-unit left gap. For an empty list the lambda never
		// runs, so First is never called and an empty panel is returned.
		panel.WithChildren(cards.Select(x => new CardView(x) { CardWidth = 22 }.WithMargin(cards.First() == x ? 0 : 5, 0, 0, 0)).ToArray());

		return panel;
	}
	#endregion

	/// <summary>
	/// Stores the nickname in the shared options object and rebuilds the whole grid, so every child
	/// view is constructed again from the updated options.
	/// </summary>
	public void OnPlayerHighlighted(string nickname)
	{
		options.HighlightedPlayer = nickname;
		UpdateUi();
	}
}

public static class HandPlotViewLocalizerExtensions
{
    public static string HandPlotViewLoc(this string str)
    {
        // The key is formed by title-casing the text, removing spaces and stripping apostrophes,
        // in that order, before it is looked up in the HandPlot resources.
        return PropertiesHelper<Properties.HandPlot>.GetValue(str.ToTitleCase().RemoveSpaces().Replace("'", ""));
    }
}

public class HandPlotViewModelToViewConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // values[0] must be the HandPlotInfo and values[1] the HandPlotOptions, in binding order;
        // a value of any other type makes the cast throw, and each call builds a new view.
        var infoViewModel = (HandPlotInfo) values[0];
        var optionsViewModel = (HandPlotOptions)values[1];

        return new HandPlotView(infoViewModel, optionsViewModel);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
	}
}
