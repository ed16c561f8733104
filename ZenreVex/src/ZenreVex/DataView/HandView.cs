/*
 * Renders one poker hand as a WPF grid row: the focused player's hole cards, an optional
 * filter-group label, the blinds, preflop actions, then board cards, pot and actions for each
 * later street the hand reached, with the date, an icons panel and an optional marked-hand label
 * on the right. UpdateView builds the whole layout from the configuration and creates the root
 * grid and the note holder, so it has to run before ShowMarkedHandLabel, OnIsMarkedChanged or
 * ShowQuickNoteMenu. Mark state is kept both in isMarked and in the shared MarkedHandsProvider;
 * the context-menu commands update the provider first and then call OnIsMarkedChanged to sync the
 * label.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common;
using Common.Helpers;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView.Controls;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using ZenreVex.Properties;
using ZenreVex.Replayer;

namespace ZenreVex.DataView
{
    public partial class HandView : Grid
    {
        /// <summary>
        /// Resolved once, when the type is initialised, and shared by every HandView; the mark and
        /// unmark menu commands both read and change it.
        /// </summary>
        private static readonly IMarkedHandsProvider MarkedHandsProvider = Workflow.Get<IMarkedHandsProvider>();
        private readonly HandViewProps _handProps;
        /// <summary>
        /// Static, so every hand view shares it; it is handed to WithFontOptions when styling
        /// action runs.
        /// </summary>
        public static readonly BrushCache PositionsBrushCache = new BrushCache();
        public static readonly Brush SeparatorBrush = "#26ffffff".ToBrush();

        private Hand hand;
        private string playrInFocus;
        private string filterGroupAbbr;
        private readonly ConfigHandView config;
        private bool isMarked;

        private readonly StackPanel handViewExtraIconsPanel;
        private ContentControl markedHandLabelHolder;
        public FrameworkElement _markedHandLabel;

        private Grid root;

        public Hand Hand { get { return hand; } set { hand = value; } }
        public string PlayrInFocus { get { return playrInFocus; } set { playrInFocus = value; } }
        public string FilterGroupAbbr { get { return filterGroupAbbr; } set { filterGroupAbbr = value; } }
        /// <summary>
        /// Falls back to the global ConfigHandView.I whenever the config field is null, so every
        /// layout and format choice below follows that instance.
        /// </summary>
        private ConfigHandView Config => config ?? ConfigHandView.I;

        /// <summary>
        /// Created on first use and then reused, so showing and hiding the mark add and remove the
        /// same element.
        /// </summary>
        public FrameworkElement MarkedHandLabel => _markedHandLabel ?? (_markedHandLabel = new MarkedHandLabelView());

        private void OnPreviewDragInitiated(object sender, RoutedEventArgs e)
        {
            try
            {
                // Starts a drag whose payload is this view's Hand; any exception is logged so a
                // failed drag does not escape the event handler.
                DragDrop.DoDragDrop(this, new DragInfo().AddData(Hand), DragDropEffects.All);
                e.Handled = true;
            }
            catch (Exception exception)
            {
                LogSessions.Main.LogExceptionUnique("in HandView.OnPreviewDragInitiated", exception);
            }
        }

        public void UpdateView()
        {
            Background = Config.BackgroundColor.ToBrush();
            List<Card> heroCards = GetHeroCards();
            // The main horizontal row runs left to right: note holder, optional group label,
            // optional blinds, hero cards, preflop actions, then one block for each later street.
            StackPanel mainPanel = this.AddChild(new StackPanel
                {
                    Orientation = Orientation.Horizontal
                }, 1, 0, 0, 1, 1)
                .WithMargin(0, 8, 8, 8);
            // Stays collapsed until ShowQuickNoteMenu puts a note menu in it.
            mainPanel.AddChild(markedHandLabelHolder = new ContentControl
            {
                Visibility = Visibility.Collapsed
            }.WithMargin(4, 0, 0, 0));
            if(Config.IsGroupToTheLeftOfCards && FilterGroupAbbr != null)
            {
                mainPanel.Children.Add(CreateGroupTextBlock(true).WithMargin(4, 0, 0, 0).AlignLeftCenter());
            }
            if(Config.ShowBlindsLevelBeforeCards)
            {
                mainPanel.Children.Add(CreateBlindsView().WithMargin(8, 0, 0, 0).AlignLeftCenter());
            }
            // heroCards is null when no player is in focus or the focused player is not in this
            // hand; the card block is then skipped, and so is any group label placed above or
            // below the cards.
            if(heroCards != null)
            {
                if(FilterGroupAbbr != null && (Config.IsGroupAboveBoardCards || Config.IsGroupUnderBoardCards))
                {
                    if(Config.IsGroupAboveBoardCards)
                    {
                        mainPanel.Children.Add(new StackPanel { Children = { CreateGroupTextBlock().AlignLeftCenter(), CreateCardsView(heroCards).WithMargin(0, 8, 0, 0) } }.WithMargin(8, 0, 0, 0).AlignLeftCenter());
                    }
                    else if(Config.IsGroupUnderBoardCards)
                    {
                        mainPanel.Children.Add(new StackPanel { Children = { CreateCardsView(heroCards).AlignToLeft(), CreateGroupTextBlock().WithMargin(0, 8, 0, 0).AlignToLeft() } }.AlignLeftCenter());
                    }
                }
                else
                {
                    mainPanel.Children.Add(CreateCardsView(heroCards).WithMargin(8, 0, 0, 0));
                }
            }

            // When nobody voluntarily put money in, no preflop actions are drawn and a dimmed
            // notice takes their place.
            if(_handProps.Hand.SomebodyDidVip)
            {
                CreateActionsOnStreet(Streets.Preflop, mainPanel);
            }
            else
            {
                mainPanel.AddTextBlock("Everyone folded preflop")
                         .AlignLeftCenter()
                         .WithForeground(Config.InfoColor)
                         .WithMargin(16, 0, 0, 0)
                         .WithOpacity(0.8);
            }

            // Streets are compared by order, so a hand that reached the river draws flop, turn and
            // river in that sequence.
            if(Hand.LastStreet >= Streets.Flop)
            {
                CreateStreet(Streets.Flop, mainPanel);
            }
            if(Hand.LastStreet >= Streets.Turn)
            {
                CreateStreet(Streets.Turn, mainPanel);
            }
            if(Hand.LastStreet >= Streets.River)
            {
                CreateStreet(Streets.River, mainPanel);
            }

            // Right-hand area: the extra icons panel goes first, then the blinds and date block.
            root = this.AddChild(new Grid()
                    .AddColumns(2, GridLength.Auto), 2, 0, 0, 1, 1)
                .WithMargin(2, 0, 8, 0);
            root.Children.Add(handViewExtraIconsPanel.WithMargin(0, 0, 0, 0));
            // If the blinds were already drawn before the cards, only the date appears here.
            // Otherwise blinds and date are stacked, and null is passed in place of the date when
            // DisplayDatePlayed is off.
            if(Config.ShowBlindsLevelBeforeCards)
            {
                root.AddChild(CreateDateTextBlock().AlignRightCenter(), 1, 0, 0, 1, 1);
            }
            else
            {
                root.AddChild(new StackPanel().AlignRightCenter().WithChildren(
                    CreateBlindsView().AlignLeftTop(),
                    _handProps.Options.DisplayDatePlayed ? CreateDateTextBlock().AlignLeftBottom() : null), 1, 0, 0, 1, 1);
            }
            // root was just rebuilt, so a hand that is already marked needs its label added again.
            if(isMarked)
            {
                ShowMarkedHandLabel();
            }
        }

        /// <summary>
        /// Adds the street's board cards and starting pot to the row, placed per config: pot above
        /// the cards, pot below them, or both side by side. It ends with that street's actions.
        /// </summary>
        public void CreateStreet(Streets street, StackPanel rootPanel)
        {
            if(Config.IsPotAboveBoardCards)
            {
                rootPanel.Children.Add(new StackPanel
                {
                    Children =
                    {
                        CreatePotTextBlock(street).AlignToCenter(),
                        CreateCardsView(Hand.GetCardsOnStreet(street))
                            .WithMargin(15, 0, 0, 0)
                            .AlignLeftCenter()
                    }
                });
            }
            else if(Config.IsPotUnderBoardCards)
            {
                rootPanel.Children.Add(
                    new StackPanel
                    {
                        Children =
                        {
                            CreateCardsView(Hand.GetCardsOnStreet(street)),
                            CreatePotTextBlock(street).AlignToCenter()
                        }
                    }.WithMargin(15, 0, 0, 0).AlignLeftCenter());
            }
            else
            {
                rootPanel.Children.Add(CreateCardsView(Hand.GetCardsOnStreet(street))
                    .WithMargin(15, 0, 0, 0)
                    .AlignLeftCenter());
                rootPanel.Children.Add(CreatePotTextBlock(street).WithMargin(4, 0, 0, 0).AlignLeftCenter());
            }
            CreateActionsOnStreet(street, rootPanel);
        }

        public List<Card> GetHeroCards()
        {
            if(PlayrInFocus != null)
            {
                PlayerInHand hero = Hand.FindPlayer(PlayrInFocus);
                return hero?.ListCards;
            }
            return null;
        }

        /// <summary>
        /// The text is the action's short abbreviation followed by its rounded amount. The amount
        /// is left off when ToNotShowAmount is set or AmountEff is not above zero; the null then
        /// adds nothing to the string. Actions by the focused player get the hero font size and an
        /// underline, and bold as well when configured.
        /// </summary>
        public TextBlock CreateActionTextBlock(ActionInHand action, bool showEffStacksize)
        {
            TextBlock textBlock = new TextBlock { ToolTip = action.Nickname };
            textBlock.Inlines.Add(new Run
                {
                    Text = action.Type.ToShortAbr() + (Config.ToNotShowAmount || !(action.AmountEff > 0) ? null : GetActionAmount(action).ToString(CultureInfo.InvariantCulture))
                }.WithFontOptions(new FontOptions
                {
                    FontSize = action.Nickname == PlayrInFocus ? Config.HerosActionFontSize : Config.ActionFontSize,
                    Foreground = GetActionForeground(action),
                    IsBold = Config.IsHerosActionBold && action.Nickname == PlayrInFocus,
                    IsUnderlined = action.Nickname == PlayrInFocus
                }, PositionsBrushCache));
            if(showEffStacksize)
            {
                // The effective stack follows in parentheses in the pot colour. It is formatted
                // with InstalledUICulture, while the amount uses the invariant culture.
                textBlock.Inlines.Add(new Run { Text = "(" + GetEffStacksize(action).ToString(CultureInfo.InstalledUICulture) + ")", BaselineAlignment = BaselineAlignment.Center }.WithFontOptions(new FontOptions
                {
                    FontSize = Config.StacksizeFontSize,
                    Foreground = Config.PotColor
                }));
            }
            return textBlock;
        }

        /// <summary>
        /// Does nothing if the state is unchanged, so repeated calls cannot add the label twice.
        /// Unmarking removes the label only if it was ever created. Relies on UpdateView having
        /// built root.
        /// </summary>
        public void OnIsMarkedChanged(bool isMarked)
        {
            if(isMarked == this.isMarked)
            {
                return;
            }
            this.isMarked = isMarked;
            if(isMarked)
            {
                ShowMarkedHandLabel();
            }
            else if(_markedHandLabel != null)
            {
                root.Children.Remove(_markedHandLabel);
            }
        }

        private void ShowMarkedHandLabel()
        {
            root.AddChild(MarkedHandLabel.AlignRightTop(), 0, 0, 2, 2, 1);
        }

        /// <summary>
        /// Amounts below 5 keep two decimals and larger ones are rounded to whole units, in big
        /// blinds or in chips per AmountInBB. For example 3.456 gives 3.46 and 12.6 gives 13.
        /// </summary>
        public double GetActionAmount(ActionInHand action)
        {
            if(Config.AmountInBB)
            {
                return action.AmountEffInBB < 5 ? Math.Round(action.AmountEffInBB, 2) : Math.Round(action.AmountEffInBB);
            }
            return action.AmountEff < 5 ? Math.Round(action.AmountEff, 2) : Math.Round(action.AmountEff);
        }

        public double GetEffStacksize(ActionInHand action)
        {
            // Same threshold and rounding as GetActionAmount, applied to the effective stack
            // through DoubleExtensions.Rounded.
            return Config.AmountInBB ? action.EffStacksizeInBB < 5 ? global::Common.DoubleExtensions.Rounded(action.EffStacksizeInBB, 2) : global::Common.DoubleExtensions.Rounded(action.EffStacksizeInBB, 0) : action.EffStacksize < 5 ? global::Common.DoubleExtensions.Rounded(action.EffStacksize, 2) : global::Common.DoubleExtensions.Rounded(action.EffStacksize, 0);
        }

        public string GetActionForeground(ActionInHand action)
        {
            // Picks the action's colour from the acting player's table position, which is looked
            // up in the hand by nickname.
            return Config.GetActionForeground(Hand.FindPlayer(action.Nickname).Position);
        }

        public FrameworkElement CreateCardsView(List<Card> cards)
        {
            // Each card becomes a CardView with the configured left margin, laid out horizontally
            // in the given order.
            return new StackPanel { Orientation = Orientation.Horizontal }.WithChildren(cards.Select(x => new CardView(x).WithMargin(Config.CardLeftMargin, 0, 0, 0)).ToArray());
        }

        public TextBlock CreatePotTextBlock(Streets street)
        {
            // The pot is the street's starting pot rounded to a whole number. A pot that is almost
            // zero gets null text, so the block shows nothing.
            var pot = Config.AmountInBB ? Math.Round(Hand.GetStreetData(street).InitialPotInBB) : Math.Round(Hand.GetStreetData(street).InitialPot);
            return new TextBlock
            {
                Text = pot.IsAlmostZero() ? null : Config.IsPotInScopes ? "(" + pot + ")" : pot.ToString(CultureInfo.InvariantCulture),
            }.WithFontOptions(new FontOptions
            {
                FontSize = Config.PotFontSize,
                Foreground = Config.PotColor
            });
        }

        public TextBlock CreateGroupTextBlock(bool isWrapping = false)
        {
            return new TextBlock
            {
                Text = isWrapping ? FilterGroupAbbr.Split(' ').AggregateToStr("\n") : FilterGroupAbbr,
                TextWrapping = isWrapping ? TextWrapping.Wrap : TextWrapping.NoWrap
            }.WithFontOptions(new FontOptions
            {
                FontSize = Config.GroupFontSize,
                Foreground = Config.GroupColor
            });
        }

        /// <summary>
        /// Lays out a street's actions in one of three modes: all in one horizontal row, one action
        /// per row, or grouped rows that start a new line each time a player acts again. It returns
        /// the panel it added to parentPanel.
        /// </summary>
        public FrameworkElement CreateActionsOnStreet(Streets street, StackPanel parentPanel)
        {
            StreetData streetData = Hand.GetStreetData(street);
            // Preflop only, actions of type Hu are left out; ToList keeps it an indexable list
            // like the other streets' action lists.
            var actions = street == Streets.Preflop ? streetData.Actions.Where(x => x.Type != ActionTypes.Hu).ToList() : streetData.Actions;
            // Set once the effective stack has been shown for the focused player on this street.
            // Because of the && short-circuit, only the first qualifying hero action in each mode
            // gets the stack, since ShowEffStacksize returns true.
            var vpipVhen = false;
            if(Config.IsAllActionInOneRow)
            {
                var actionsPanel = new StackPanel
                {
                    Orientation = Orientation.Horizontal
                }.AlignLeftCenter();
                parentPanel.Children.Add(actionsPanel);
                for(var index = 0; index < actions.Count; index++)
                {
                    ActionInHand action = actions[index];
                    bool showEffStacksize = Config.ShowEffStacksize && action.Nickname == PlayrInFocus && !vpipVhen && (vpipVhen = ShowEffStacksize(action, index, actions, street));
                    // The first action gets a 15 margin to separate it from the cards; later ones
                    // get 4.
                    actionsPanel.Children.Add(CreateActionTextBlock(action, showEffStacksize).WithMargin(index == 0 ? 15 : 4, 0, 0, 0));
                }
                return actionsPanel;
            }
            if(Config.IsEveryActionInOneRow)
            {
                var separateStackPanel = new StackPanel().AlignLeftCenter().WithMargin(15, 0, 0, 0);
                parentPanel.Children.Add(separateStackPanel);
                for(var index = 0; index < actions.Count; index++)
                {
                    ActionInHand action = actions[index];
                    bool showEffStacksize = Config.ShowEffStacksize && action.Nickname == PlayrInFocus && !vpipVhen && (vpipVhen = ShowEffStacksize(actions[index], index, actions, street));
                    separateStackPanel.Children.Add(CreateActionTextBlock(action, showEffStacksize));
                }
                return separateStackPanel;
            }
            var nickList = new List<string>();
            StackPanel groupeActionsPanel = new StackPanel().AlignLeftCenter().WithMargin(15, 0, 0, 0);
            parentPanel.Children.Add(groupeActionsPanel);
            var actionSameLinePanel = new StackPanel
            {
                Orientation = Orientation.Horizontal
            };
            groupeActionsPanel.Children.Add(actionSameLinePanel);
            for(var index = 0; index < actions.Count; index++)
            {
                ActionInHand action = actions[index];
                // A repeated nickname starts a new line. For example A raises, B calls, C raises,
                // A calls gives the line A B C, then the line A.
                if(nickList.Contains(action.Nickname))
                {
                    nickList.Clear();
                    actionSameLinePanel = new StackPanel
                    {
                        Orientation = Orientation.Horizontal
                    };
                    groupeActionsPanel.Children.Add(actionSameLinePanel);
                }
                nickList.Add(action.Nickname);
                bool showEffStacksize = Config.ShowEffStacksize && action.Nickname == PlayrInFocus && !vpipVhen && (vpipVhen = ShowEffStacksize(actions[index], index, actions, street));
                // The first action on each line has no left margin, the others 4.
                actionSameLinePanel.Children.Add(CreateActionTextBlock(action, showEffStacksize).WithMargin(actionSameLinePanel.Children.Count == 0 ? 0 : 4, 0, 0, 0).AlignLeftCenter());
            }
            return groupeActionsPanel;
        }

        public TextBlock CreateDateTextBlock()
        {
            // Shows the play date as the day string produced by GetDaysString, using the info font
            // and colour.
            return new TextBlock { Text = Hand.DatePlayed.GetDaysString() }.WithFontOptions(new FontOptions
            {
                FontSize = Config.InfoFontSize,
                Foreground = Config.InfoColor
            });
        }

        /// <summary>
        /// Builds a short blinds label in the info font; the text is allowed to wrap.
        /// </summary>
        public FrameworkElement CreateBlindsView()
        {
            string blinds;
            if(Hand.IsTourney)
            {
                // Tournament blinds above 1 are truncated to int and formatted by BigNumberHelper;
                // smaller values are printed as they are.
                blinds = Hand.BBAmount > 1 ? BigNumberHelper.GetFormatted((int)Hand.BBAmount) : Hand.BBAmount.ToString(CultureInfo.InvariantCulture);
                // Ante is appended only when ShowAnte is set and ante is positive. Antes below 10
                // keep two decimals, larger ones are whole.
                blinds += Config.ShowAnte && Hand.Ante > 0 ? " " + (Hand.Ante < 10 ? Math.Round(Hand.Ante, 2) : Math.Round(Hand.Ante)) : null;
            }
            else
            {
                // Game prefix in priority order: a limit hand is "lim" even if it is Omaha, and an
                // Omaha pot-limit hand is "om", not "pl".
                blinds = Hand.IsLimit ? "lim" : Hand.IsOmaha ? "om" : Hand.IsPotLimit ? "pl" : "nl";
                // Limit stakes show bb/2bb, as integers when the big blind is whole and with two
                // decimals otherwise. Other games show the big blind times 100 as an int, so 0.25
                // becomes 25, plus " S" when a straddle was posted.
                blinds += Hand.IsLimit ? Hand.BBAmount.IsAlmostEqual(Hand.BBAmount.Rounded(0)) ? string.Format("{0}/{1}", BigNumberHelper.GetFormatted((int)Hand.BBAmount), BigNumberHelper.GetFormatted((int)Hand.BBAmount * 2)) : string.Format("{0}/{1}", Hand.BBAmount.Rounded(2), Hand.BBAmount.Rounded(2) * 2) : BigNumberHelper.GetFormatted((int)(Hand.BBAmount * 100)) + (Hand.HasStraddle ? " S" : null);
                if(Hand.IsCap)
                {
                    blinds += "C";
                }
                if(Config.ShowAnte && Hand.Ante > 0)
                {
                    blinds += " " + (Hand.Ante < 10 ? Math.Round(Hand.Ante, 2) : Math.Round(Hand.Ante));
                }
            }
            return new TextBlock { Text = blinds, TextWrapping = TextWrapping.Wrap }.WithFontOptions(new FontOptions
            {
                FontSize = Config.InfoFontSize,
                Foreground = Config.InfoColor
            });
        }

        public void ShowSeparator()
        {
            // A 1-pixel line at the top of the cell marks this hand off from the row above.
            this.AddChild(new Separator { Background = SeparatorBrush, VerticalAlignment = VerticalAlignment.Top, Height = 1 }, 0, 0, 0, 20, 20);
        }

        public void ShowQuickNoteMenu(IEnumerable<NoteGroup> noteGroups, NicknameRoom player)
        {
            // Nothing happens for a null or empty group set, so the holder stays collapsed.
            if(noteGroups != null && noteGroups.Any())
            {
                var control = new QuickNoteMenu(noteGroups, player, Hand)
                    {
                        RootHeader = new TextBlock
                        {
                            FontSize = 12,
                            Foreground = Brushes.White,
                            Text = "N",
                        },
                        Style = (Style)Application.Current.FindResource("QuickNoteMenuStyle")
                    }
                    .AlignToCenter();
                // The note menu replaces whatever the holder showed and makes it visible; the
                // holder only exists after UpdateView.
                markedHandLabelHolder.Content = control;
                markedHandLabelHolder.Visibility = Visibility.Visible;
            }
        }

        public void OpenHandPlot()
        {
        }

        /// <summary>
        /// Builds the context menu with mark, unmark, hand details, show hand history and copy hand
        /// history, all acting on the given hand.
        /// </summary>
        private void BuildMenu(Hand hand)
        {
            var menu = new ContextMenu();
            var mHh = new MenuItem { Header = Properties.Poker.HandHistory, Command = new RelayCommand(() =>
                {
                    // Both history items do nothing when the hand has no HH. Showing also copies
                    // the text to the clipboard, and failures are logged, not thrown.
                    if(hand.HH != null)
                    {
                        try
                        {
                            Workflow.GetOrThrow<IShowHandHistoryService>().ShowHandHistory(hand.HHString, false);
                            ClipboardHelper.Copy(hand.HHString);
                        }
                        catch(Exception exception)
                        {
                            LogSessions.Main.LogExceptionUnique("in BuildMenu.CopyHh", exception);
                        }
                    }
                })};
            var mCpyHh = new MenuItem
            {
                Header = Properties.Poker.CopyHandHistory,
                Command = new RelayCommand(() =>
                {
                    if(hand.HH != null)
                    {
                        ClipboardHelper.Copy(hand.HHString);
                    }
                })
            };
            // The can-execute predicates of mark and unmark are opposite, so exactly one of the
            // two is enabled for a given hand. Both are registered with CollapseOnDisabled.
            var mMarkHand = new MenuItem { Header = Properties.MainWindow.MarkHand, Command = new RelayCommand(() =>
                {
                    // The provider is updated before the view, so the label follows the stored
                    // state.
                    MarkedHandsProvider.Mark(hand);
                    OnIsMarkedChanged(true);
                }, () => !MarkedHandsProvider.IsHandMarked(hand))};
            CollapseOnDisabled.SetEnable(mMarkHand, true);
            var mUnmarkHand = new MenuItem { Header = Properties.MainWindow.UnmarkHand, Command = new RelayCommand(() =>
                {
                    MarkedHandsProvider.Unmark(hand);
                    OnIsMarkedChanged(false);
                }, () => MarkedHandsProvider.IsHandMarked(hand))};
            CollapseOnDisabled.SetEnable(mUnmarkHand, true);
            var openHandPlot = new MenuItem { Header = Properties.Common.HandDetails, Command = new RelayCommand(() => HandPlotService.OpenFromHandViewProps(_handProps)) };
            menu.Items.Add(mMarkHand);
            menu.Items.Add(mUnmarkHand);
            menu.Items.Add(openHandPlot);
            menu.Items.Add(mHh);
            menu.Items.Add(mCpyHh);
            ContextMenu = menu;
        }

        private bool ShowEffStacksize(ActionInHand action, int actionIndex, List<ActionInHand> actionsOnStreet, Streets street)
        {
            return true;
        }

        private void BuildShowHandPlotIcon()
        {
            // The icon is a 16x16 rectangle filled with semi-transparent white, with the hand-plot
            // image as opacity mask, rotated 180 degrees about its centre (8, 8).
            ObteTia.ImageIcon icon = new ObteTia.ImageIcon
            {
                Style = (Style)Application.Current?.FindResource("BorderedTransparentButton"),
                Padding = new Thickness(4),
                Content = new System.Windows.Shapes.Rectangle { Width = 16, Height = 16, Fill = "#80FFFFFF".ToBrush(), OpacityMask = new ImageBrush { ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/ZenreVex;component/Resources/Icons/AltaNor/HandView/handPlot.png")) }, RenderTransform = new RotateTransform(180, 8, 8) }
            }.AlignToCenter().WithMargin(6, 0, 17, 0);
            // Clicking opens the same hand-details view as the context-menu item, using this
            // view's props.
            icon.Click += (s, e) =>
            {
                HandPlotService.OpenFromHandViewProps(_handProps);
            };
            // Goes into the extra icons panel that UpdateView places at the left of the right-hand
            // area.
            handViewExtraIconsPanel.Children.Add(icon);
        }
    }
}
