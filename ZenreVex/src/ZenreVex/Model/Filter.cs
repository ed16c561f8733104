/*
 * Holds a poker hand filter made of per-street action rows, a hand strength condition, numeric
 * hand options, group id lists and bet sizing, and answers questions about it. It is marked for
 * protobuf and .NET serialization. SetStreetOptions keeps at most one entry per street, so reads
 * go through GetStreetOptions; most queries flatten streets into action rows and rows into
 * actions. The last-street and last-action queries decide which groups and bet sizing come from
 * global config when the filter sets none. GetDescriptionView renders the filter as a WPF panel.
 * Subfilter checks need PrepareToSubfilterChecking on both filters first, because they read the
 * state it caches.
 */
namespace ZenreVex.Model
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using Common;
  using global::Common;

  using DataView;
  using DataView.AutoDescriptions;

  using Config;


  using Interfaces;


  using Poker;
  using Poker = ZenreVex.Poker;

  using ProtoBuf;

  using Properties;


  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Documents;

  [Serializable]
  [ProtoContract]
  public partial class Filter : MultiEntity, ICopyable<Filter>, IHasFiltersToImport
  {
    /// <summary>
    /// Per-street options. SetStreetOptions replaces any entry for the same street, and
    /// GetStreetOptions uses SingleOrDefault, which throws if two entries ever share a street.
    /// </summary>
    [ProtoMember(1)]
    public List<StreetFilterOptions> Streets;

    /// <summary>
    /// Explicit postflop group ids. When this is null or empty, GetPostflopGroupsIds falls back to
    /// the config groups for the last street that has actions.
    /// </summary>
    [ProtoMember(2)]
    public List<int> GroupsIds;

    [ProtoMember(3)]
    public HandStrengthFilter HandStregth;

    /// <summary>
    /// Numeric hand options keyed by parameter. PlayersPosition is stored as the numeric value of a
    /// Positions flag set, and 0 means no position restriction.
    /// </summary>
    [ProtoMember(4)]
    public Dictionary<HandOptionParameters, double> HandOptions;

    /// <summary>
    /// Explicit board group ids. When this is empty, GetBoardGroupIds picks the flop, turn or river
    /// config groups by the last street that has actions.
    /// </summary>
    [ProtoMember(5)]
    public List<int> BoardGroupsIds;

    /// <summary>
    /// IsRequired makes protobuf-net write this member even when it is false.
    /// </summary>
    [ProtoMember(6, IsRequired = true)]
    public bool BuildSecondDiagram;

    /// <summary>
    /// When its BetSizingOptions list is empty, GetBetSizingOptions derives options from the last
    /// player action instead.
    /// </summary>
    [ProtoMember(7)]
    public ConfigBetSizing BetSizing;

    /// <summary>
    /// When set, the description prefixes every non-preflop street with an OR marker. Alternative
    /// also requires two filters to agree on this flag.
    /// </summary>
    [ProtoMember(8)]
    public bool IsStreetsOR;

    /// <summary>
    /// For locked filters, hides everything in the description view except the name line.
    /// </summary>
    [ProtoMember(9)]
    public bool IsAutoDescriptionHidden;
    
    [ProtoMember(10, IsRequired = true)]
    public bool IsUpdatedIn3_2_1_177;

    #region Public Properties

    /// <summary>
    /// Union of every listed position. PlayersPositions and VillainsPositions use it to mean "any
    /// position" when nothing narrower is set.
    /// </summary>
    private const Positions AllPositions = Positions.Straddle
                                         | Positions.UTG
                                         | Positions.UTG1
                                         | Positions.UTG2
                                         | Positions.MP
                                         | Positions.MP1
                                         | Positions.MP2
                                         | Positions.CO
                                         | Positions.BTN
                                         | Positions.SB
                                         | Positions.BB;

    /// <summary>
    /// Source of short ids for ShortId. It is read only when the cached shortId is still 0.
    /// </summary>
    private FilterIdRepository filterIdRepository;
    private ushort shortId;
    /// <summary>
    /// Cached by PrepareToSubfilterChecking and read by IsSubfilter. It stays false until that
    /// method runs.
    /// </summary>
    private bool isHandStrengthDefault;
    /// <summary>
    /// Built by PrepareToSubfilterChecking. IsHandOptionsOverlap dereferences it on both filters,
    /// so it must be prepared on each before comparing.
    /// </summary>
    private HandOptionsParametersOverlayHelper overlayHelper;
    public ushort ShortId
    {
      get
      {
        // Lazily fetches and caches the short id. A zero result, or a missing repository, leaves
        // the cache at 0, so the lookup is retried on the next read.
        return this.shortId == 0 && this.filterIdRepository != null ? this.shortId = this.filterIdRepository.GetShort(this.Id) : this.shortId;
      }
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Two filters are alternatives when they agree on the OR flag and the hand options, their hand
    /// strengths are alternatives, and every street here has an alternative street of the same kind
    /// in the other filter.
    /// </summary>
    public bool Alternative(Filter other)
    {
      // Comparing the street counts first, together with the per-street loop below, means both
      // filters hold exactly matching street sets.
      if (this.IsStreetsOR != other.IsStreetsOR || 
          !this.HandOptions.ContainsEqualItems(other.HandOptions)
          || !this.HandStregth.Alternative(other.HandStregth) 
          || this.Streets.Count != other.Streets.Count)
      {
        return false;
      }

      foreach (var streetFilterOption in this.Streets)
      {
        var otherStreetFilterOption = other.GetStreetOptions(streetFilterOption.Street);

        // The street-level check is called on the other filter's options, with this filter's
        // options as the argument.
        if (otherStreetFilterOption == null || !otherStreetFilterOption.Alternative(streetFilterOption))
        {
          return false;
        }
      }

      return true;
    }

    public ActionInFilter FirstAction
    {
      get
      {
        // Takes the first action in Streets list order, which is not necessarily preflop first. It
        // returns null when there are no actions.
        return this.Streets.SelectMany(x => x.ActionRows).SelectMany(x => x.Actions).FirstOrDefault();
      }
    }

    /// <summary>
    /// Should be used if we need to sort street in natural order so preflop will be first, flop second and so on
    /// </summary>
    public List<StreetFilterOptions> StreetsSorted()
    {
      // Orders by the Streets enum value, the same ordering that Max and < rely on elsewhere in
      // this class.
      return this.Streets.SortBy(x => (IComparable) x.Street);
    }

    public static StatBuilder Create(string name = null)
    {
      return new StatBuilder().Name(name);
    }

    public static StatBuilder Clone(string filterToClone)
    {
      return StatBuilder.Clone(Workflow.GetOrThrow<Repository<Filter>>().FindOrThrow(filterToClone));
    }

    public static StatBuilder Clone(StatBuilder filter, string name = null)
    {
      // Builds the builder into a filter before cloning it. The third argument is true only when
      // no new name was given.
      return StatBuilder.Clone(filter.Build(), name, name == null);
    }

    public static StatBuilder Clone(Filter filter, string name = null)
    {
      return StatBuilder.Clone(filter, name, name == null);
    }

    public bool IsPreflopFilter()
    {
      // False when no street has actions, because the null result never equals Preflop.
      return this.GetLastActionsStreet() == Poker.Streets.Preflop;
    }

    public bool IsVsHeroFilter()
    {
      return this.GetAllActions().Any(x => x.Pars.ContainsKey(ActionParameters.IsHeroByNickname) || x.Pars.ContainsKey(ActionParameters.IsHeroLeftInHand));
    }

    public bool IsFoldFilter()
    {
      // Maps the nullable result to false when there is no single last player action.
      return this.IsLastPlayersActionFold() == true;
    }

    public bool? IsLastPlayersActionRaise()
    {
      return this.IsLastPlayerAction(ActionTypes.Raise);
    }

    public bool? IsLastPlayersActionCall()
    {
      return this.IsLastPlayerAction(ActionTypes.Call);
    }

    public bool? IsLastPlayersActionFold()
    {
      return this.IsLastPlayerAction(ActionTypes.Fold);
    }

    /// <summary>
    /// Returns null when GetLastPlayersAction cannot settle on one action type; otherwise returns
    /// whether that type matches.
    /// </summary>
    public bool? IsLastPlayerAction(ActionTypes action)
    {
      var lastPlayersAction = this.GetLastPlayersAction();

      if(lastPlayersAction != null)
      {
        return lastPlayersAction == action;
      }

      return null;
    }

    public bool ContainsOnlyPreflopCallActions()
    {
      var preflopStreetFilterOptions = this.GetStreetOptions(Poker.Streets.Preflop);
      var actionRows = preflopStreetFilterOptions?.ActionRows;

      // A filter without preflop options counts as not call-only.
      if (actionRows == null)
      {
        return false;
      }

      // All on an empty sequence is true, so a preflop street with no actions counts as call-only.
      return actionRows
        .SelectMany(x => x.Actions)
        .All(x => x.Type == ActionTypes.Call);
    }

    public StreetFilterOptions GetLastActionsStreetData()
    {
      var street = this.GetLastActionsStreet();

      return street == null ? null : this.GetStreetOptions(street.Value);
    }

    public Streets? GetLastActionsStreet()
    {
      // Without this guard, Max over an empty sequence of non-nullable enums would throw.
      if (!this.Streets.Contains(s => s.HasAction()))
      {
        return null;
      }

      // Takes the largest street enum value among streets that have actions, treating later
      // streets as greater.
      return this.Streets.Where(s => s.HasAction()).Select(s => s.Street).Max();
    }

    public Streets? GetLastHandStrengthStreet()
    {
      // Uses only the card part of the hand strength condition.
      return this.HandStregth.Card.LastStreet();
    }

    /// <summary>
    /// Gets last filter street by given data.
    /// Needed to show last filter actions, because we need to use them in different places.
    /// </summary>
    /// <returns>Last filter street</returns>
    public Streets? GetLastStreet()
    {
      var lastActionsStreet = this.GetLastActionsStreet();
      var lastHandStrengthStreet = this.GetLastHandStrengthStreet();

      // Returns whichever of the action street and the hand strength street is later. For example,
      // flop actions plus a river hand strength condition give River.
      if (!lastHandStrengthStreet.HasValue && !lastActionsStreet.HasValue)
      {
        return null;
      }

      if (lastHandStrengthStreet.HasValue && !lastActionsStreet.HasValue)
      {
        return lastHandStrengthStreet.Value;
      }

      if (!lastHandStrengthStreet.HasValue)
      {
        return lastActionsStreet.Value;
      }

      // On a tie both values are the same street, so returning the action street is equivalent.
      return lastActionsStreet.Value >= lastHandStrengthStreet.Value ? lastActionsStreet.Value : lastHandStrengthStreet.Value;
    }

    public StreetFilterOptions GetStreetOptions(Streets street)
    {
      // Returns null when the street is absent. It throws if duplicates exist, which
      // SetStreetOptions prevents.
      return this.Streets.SingleOrDefault(x => x.Street == street);
    }

    public StreetFilterOptions GetPreflopData()
    {
      return this.Streets.SingleOrDefault(x => x.Street == Poker.Streets.Preflop);
    }

    public StreetFilterOptions GetOrCreateStreetOptions(Streets street)
    {
      StreetFilterOptions streetOption = null;

      // Registers the new options through SetStreetOptions so the one-entry-per-street rule holds.
      if ((streetOption = this.GetStreetOptions(street)) == null)
      {
        this.SetStreetOptions(streetOption = new StreetFilterOptions(street));
      }

      return streetOption;
    }

    public StreetFilterOptions SetStreetOptions(StreetFilterOptions streetOptions)
    {
      // Removing first keeps at most one entry per street, so the given options replace any
      // earlier entry for that street.
      this.Streets.Remove(x => x.Street == streetOptions.Street);
      this.Streets.Add(streetOptions);
      return streetOptions;
    }

    public IEnumerable<ActionInFilter> GetAllActions()
    {
      // Flattens streets in list order, then their rows, then each row's actions.
      return this.Streets.Select(x1 => x1.ActionRows).SelectMany(streetActions => streetActions.Select(x1 => x1.Actions).SelectMany(actions => actions));
    }

    public IEnumerable<ActionRow> GetAllActionRows => this.Streets.SelectMany(x => x.ActionRows);

    public IEnumerable<ActionInFilter> GetAllPlayerActions()
    {
      return this.GetAllActions().Where(x => x.IsPlayersAction);
    }

    public IEnumerable<ActionInFilter> GetAllActions(Streets street)
    {
      // Same flattening as above, limited to one street. It is empty when the street is absent.
      return this.Streets.Where(x => x.Street == street).Select(x1 => x1.ActionRows).SelectMany(streetActions => streetActions.Select(x1 => x1.Actions).SelectMany(actions => actions));
    }
    
    public IEnumerable<ActionInFilter> GetAllPlayerActions(Streets street)
    {
      return this.GetAllActions(street).Where(x => x.IsPlayersAction);
    }

    public IEnumerable<ActionInFilter> GetAllPostflopActions()
    {
      // Every street other than preflop, in list order.
      return this.Streets.Where(x => x.Street != Poker.Streets.Preflop).Select(x1 => x1.ActionRows).SelectMany(
        streetActions => streetActions.Select(x1 => x1.Actions).SelectMany(actions => actions));
    }

    public void CopyFrom(Filter filter)
    {
      // Assigns references, so the lists and the dictionary become shared with the source filter
      // rather than copied. Fields not listed here, such as BuildSecondDiagram, the cached short
      // id and the overlap-check state, keep their current values.
      this.HandStregth = filter.HandStregth;
      this.HandOptions = filter.HandOptions;
      this.Streets = filter.Streets;
      this.GroupsIds = filter.GroupsIds;
      this.BoardGroupsIds = filter.BoardGroupsIds;
      this.Description = filter.Description;
      this.Name = filter.Name;
      this.BetSizing = filter.BetSizing;
      this.IsStreetsOR = filter.IsStreetsOR;
      this.IsAutoDescriptionHidden = filter.IsAutoDescriptionHidden;
    }

    /// <summary>
    ///   Gets description for misc options
    /// </summary> 
    public string GetHandOptionsDescription()
    {
      return null;
    }

    public ActionTypes? GetLastPlayersAction()
    {
      // Stays null when no street has actions or the last action street has no rows.
      ActionTypes? action = null;
      var street = this.GetLastActionsStreet();

      if (street.HasValue)
      {
        // Looks only at the last street with actions. Each row contributes its last player action,
        // and every row must agree. For example, rows ending in Raise and Raise give Raise, while
        // Raise and Call give null.
        foreach (var actionInFilters in this.GetStreetOptions(street.Value).ActionRows.Select(x => x.Actions))
        {
          var actionInFilter = actionInFilters.LastOrDefault(x => x.IsPlayersAction);

          if (actionInFilter == null)
          {
            // A row without any player action makes the result undecidable.
            return null;
          }

          if (action != null && action != actionInFilter.Type)
          {
            return null;
          }

          action = actionInFilter.Type;
        }
      }
      return action;
    }

    /// <summary>
    ///   Does filter contains default hand options in HandOption dictionary
    /// </summary>
    public bool IsHandOptionsDefault()
    {
      // No hand options at all counts as default.
      if (this.HandOptions.Count == 0)
      {
        return true;
      }

      // The two hidden-right keys alone also count as default. Any other key makes the options
      // non-default.
      return this.HandOptions.Keys.All(x => x == HandOptionParameters.BBHiddenRight || x == HandOptionParameters.BuyInHiddenRight);
    }

    /// <summary>
    ///   Gets filter groups
    /// </summary>
    /// <returns> </returns>
    public List<int> GetPostflopGroupsIds()
    {
      // if filter groups is not empty - return them.
      if (this.GroupsIds?.Count > 0)
      {
        // Returns the filter's own list, so callers that change the result change the filter.
        return this.GroupsIds;
      }

      // if last actions street not exists - street is preflop, case should never happens, if group groups added
      var street = this.GetLastActionsStreet();

      // Preflop-only filters, or filters with no actions, have no postflop groups.
      if (street == null || street == Poker.Streets.Preflop)
      {
        return new List<int>();
      }

      // get postfop groups with last street
      return ConfigPostflopDiagram.I.GetPostflopGroups(street.Value);
    }

    /// <summary>
    ///   Gets filter bet sizing options
    /// </summary>
    /// <returns> </returns>
    public List<BetSizingOption> GetBetSizingOptions()
    {
      // Assumes BetSizing is set. Explicit options take priority over derived ones.
      var options = this.BetSizing.BetSizingOptions;
      if (options.Count > 0)
      {
        return options;
      }

      var lastAction = this.GetLastPlayersAction();

      if (lastAction != null)
      {
        // GetLastPlayersAction returns a value only when this street has a value, so the .Value
        // call below is safe to make here.
        var street = this.GetLastActionsStreet();

        return ConfigBetSizing.I.GetOptions(lastAction.Value, street.Value.ToHandStage()).ToList();
      }

      return new List<BetSizingOption>();
    }

    /// <summary>
    ///   Gets filter groups for a board
    /// </summary>
    public List<int> GetBoardGroupIds()
    {
      // Unlike GroupsIds, this list is read without a null check, so it must be non-null.
      if (this.BoardGroupsIds.Count > 0)
      {
        return this.BoardGroupsIds;
      }

      // if last actions street not exists - street is preflop, case should never happens, if group groups added
      var street = this.GetLastActionsStreet();

      if (street == null || street == Poker.Streets.Preflop)
      {
        return new List<int>();
      }

      if (street == Poker.Streets.Flop)
      {
        return ConfigBoardGroups.I.FlopGroups;
      }

      if (street == Poker.Streets.Turn)
      {
        return ConfigBoardGroups.I.TurnGroups;
      }

      if (street == Poker.Streets.River)
      {
        return ConfigBoardGroups.I.RiverGroups;
      }

      // Reached only for a street value other than the four handled above.
      return new List<int>();
    }

    /// <summary>
    ///   Gets list of filter-dependancy filters.
    /// </summary>
    public IEnumerable<int> GetDependancyFilterIds()
    {
      // Collects the filter ids of every non-null stat range on every action. Ids can repeat.
      return this.GetAllActions().SelectMany(x => x.StatRanges).NotNull().Select(x => x.FilterId);
    }

    /// <summary>
    ///   Sets filter street options with street equals given
    /// </summary>
    public Filter SetActions(List<ActionInFilter> actions, Streets street)
    {
      // Replaces any existing options for the street with a single row built from these actions.
      this.SetStreetOptions(new StreetFilterOptions(street, actions) );

      return this;
    }

    /// <summary>
    ///   Sets filter street options with given street options
    /// </summary>
    public Filter SetActions(Streets street, params List<ActionInFilter>[] actionRows)
    {
      // Each array element becomes one action row on the street, replacing earlier options for
      // that street.
      this.SetStreetOptions(new StreetFilterOptions(street, actionRows));

      return this;
    }

    /// <summary>
    ///   Sets filter street options with street equals given
    /// </summary>
    public Filter SetActions(Streets street, params ActionInFilter[] pars)
    {
      // Turns the params array into a single row.
      return SetActions(pars.ToList(), street);
    }

    /// <summary>
    ///   Gets user friendly description of filter.
    /// </summary>
    public StackPanel GetDescriptionView(bool isExpanded = true)
    {
      var descriptionConfig = ConfigFilterDescription.I;

      // Sections are stacked in order: the name, then non-default streets, then hand strength,
      // then hand options.
      var sp = new StackPanel() { Background = "#353535".ToBrush() };

      // add pack name for locked filters
      sp.AddTextBlock($"{this.Name}{(this.IsLocked ? $" [{this.PackName}]" : null)}")
        .WithFontOptions(descriptionConfig.FilterNameFont)
        .WithMargin(0, 0, 0, 10);

      // show user that this pack is not purchased, or show description in this pack iw purchased and not hidden
      if (this.IsLocked && (!LicenseProvider.IsPackPurchased(this.PackId) || this.IsAutoDescriptionHidden)) 
      {
        // Locked filters show only their name when the pack is not purchased or the description is
        // hidden.
        return sp;
      }

      // Default streets are skipped, and the rest are sorted into natural street order.
      foreach (var streetFilterOption in this.Streets.Where(x => !x.IsDefault()).ToList().SortBy(x => (IComparable) x.Street))
      {
        // Street name
        sp.AddTextBlock($"{(streetFilterOption.Street != Poker.Streets.Preflop && this.IsStreetsOR ? $"{Common.OrCaps} " : null)}{streetFilterOption.Street}") 
          .WithFontOptions(descriptionConfig.StreetFont);

        // Each line of the street details is indented by inserting the indent after every newline.
        if (streetFilterOption.StreetDetails != null && !streetFilterOption.StreetDetails.IsDefault())
        {
          // Street details(e.g. pot size)
          sp.AddTextBlock(descriptionConfig.Indent + streetFilterOption.StreetDetails.GetDescription().Replace("\n", "\n" + descriptionConfig.Indent))
            .WithFontOptions(descriptionConfig.DetailsFont)
            .WithMargin(0, descriptionConfig.LineGap, 0, 0);
        }

        // sprot is the container the next action row is appended to. It moves inward as rows are
        // added.
        var sprot = sp.AddHorizontalStackPanel();
        var actionRows = streetFilterOption.ActionRows.Where(x => !x.IsDefault()).ToList();

        for (int index = 0; index < actionRows.Count; index++)
        {
          ActionRow actionRow = actionRows[index];
          var mainTb = new TextBlock
          {
            LineHeight = descriptionConfig.LineHeight,
            LineStackingStrategy = LineStackingStrategy.BlockLineHeight
          };

          // Every inline gets its own line break, so each description part sits on a separate
          // line.
          foreach (var actionInFilter in actionRow.Actions)
          {
            foreach (var inline in actionInFilter.GetDescriptionInlines())
            {
              mainTb.Inlines.Add(inline);
              mainTb.Inlines.Add(new LineBreak());
            }
          }

          // The first row sits directly in the street container. Each later row gets a new
          // horizontal panel, wrapped in the OR container with a 20 left margin and added to the
          // current container. That new panel then becomes the current container, so rows nest one
          // inside another.
          if (index == 0)
          {
            sprot.AddChild(mainTb);
          }
          else
          {
            var newSp = new StackPanel() { Orientation = Orientation.Horizontal }.WithChildren
                          (
                            mainTb
                          );

            sprot.AddChild(newSp.PackIntoAutoDescriptionORContainer(isExpanded).WithMargin(20, 0, 0, 0));

            sprot = newSp;
          }

        }
      }

      if (!this.HandStregth.IsDefault())
      {
        // hand strength part
        sp.AddTextBlock(Common.HandStrength.ToUpper())
          .WithMargin(0, 2 * descriptionConfig.LineGap, 0, 0)
          .WithFontOptions(descriptionConfig.TitleFont);

        sp.AddChild(this.HandStregth.GetDescriptionView())
          .WithMargin(0, descriptionConfig.LineGap, 0, 8.0);
      }

      if (!this.IsHandOptionsDefault())
      {
        sp.AddTextBlock(FilterEditor.HandDetails.ToUpper())
          .WithMargin(0, 2 * descriptionConfig.LineGap, 0, 0)
          .WithFontOptions(descriptionConfig.TitleFont);

        var tb = sp.AddTextBlock(null).WithMargin(0, 0, 0, 0);
        tb.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
        tb.LineHeight = descriptionConfig.LineHeight;

        // The option value is a double, so it is cast to int before being read as a Positions
        // flag. 0 means no position was set.
        var pos = (Positions)(int)this.HandOptions.GetValue(HandOptionParameters.PlayersPosition);

        if (pos != 0)
        {
          tb.Inlines.Add(new Run(FilterEditor.PlayersPosition + ": " + pos.ToStringRepresentation()).WithFontOptions(descriptionConfig.DetailsFont));
          tb.Inlines.Add(new LineBreak());
        }

        // Position and the two hidden-right keys are left out; position is shown above, and the
        // hidden keys are never shown.
        foreach (var inline in this.HandOptions.Where(x => x.Key != HandOptionParameters.PlayersPosition && x.Key != HandOptionParameters.BBHiddenRight && x.Key != HandOptionParameters.BuyInHiddenRight).ToDictionary(kv => kv.Key, kv => kv.Value).GetDescription(x => x.GetDescription()))
        {
          tb.Inlines.Add(inline);
          tb.Inlines.Add(new LineBreak());
        }
      }

      return sp;
    }

    /// <summary>
    /// Iterates over all ancestors that are needed for current filter to be calculated
    /// </summary>
    public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
    {
      // Yields only this filter's own id.
      yield return this.Id;
    }

    public bool DependsOnBoard()
    {
      // False when no hand strength condition is set.
      return this.HandStregth != null && this.HandStregth.DependsOnBoard();
    }

    public bool DependsOnHoleCardsPs()
    {
      return this.HandStregth != null && this.HandStregth.DependsOnHoleCardsPS();
    }

    #endregion

    public IEnumerable<ActionInFilter> GetFirstPlayerPreflopActions()
    {
      return this.GetFirstPlayerActionsOnStreet(Poker.Streets.Preflop);
    }

    public IEnumerable<ActionInFilter> GetFirstPlayerActionsOnStreet(Streets street)
    {
      var streetFilterData = this.GetStreetOptions(street);

      // Takes the first player action of each row and skips rows with none. The result is empty
      // when the street is absent.
      return streetFilterData?.ActionRows.Select(x => x.Actions.FirstOrDefault(y => y.IsPlayersAction))
        .NotNull() ?? Enumerable.Empty<ActionInFilter>();
    }

    public IEnumerable<ActionInFilter> GetFirstVillainPreflopActions()
    {
      return this.GetFirstVillainActionsOnStreet(Poker.Streets.Preflop);
    }

    public IEnumerable<ActionInFilter> GetFirstVillainActionsOnStreet(Streets street)
    {
      var streetFilterData = this.GetStreetOptions(street);

      // Same as the player version, but picks each row's first villain action.
      return streetFilterData?.ActionRows.Select(x => x.Actions.FirstOrDefault(y => y.IsVillainsAction))
        .NotNull() ?? Enumerable.Empty<ActionInFilter>();
    }

    public IEnumerable<ActionInFilter> GetFirstPreflopActions(Func<ActionInFilter, bool> filterFunc)
    {
      return this.GetFirstActions(filterFunc, Poker.Streets.Preflop);
    }

    public IEnumerable<ActionInFilter> GetFirstActions(Func<ActionInFilter, bool> filterFunc, Streets street)
    {
      // Assumes the street exists. Yields the first action matching the predicate in each row, and
      // skips rows with no match.
      foreach (var actionInFilter in this.GetStreetOptions(street).ActionRows.Select(row => row.Actions.FirstOrDefault(filterFunc)).NotNull())
      {
        yield return actionInFilter;
      }
    }

    public IEnumerable<ActionInFilter> GetFirstActions(Func<ActionInFilter, bool> filterFunc)
    {
      foreach (var streetData in this.Streets)
      {
        // Scans every matching action across streets in list order. It yields only those
        // IsFirstAction accepts. Enumeration is deferred, so the filter is read when the result is
        // iterated.
        foreach (var actionInFilter in streetData.ActionRows.SelectMany(x => x.Actions).Where(filterFunc))
        {
          if (this.IsFirstAction(actionInFilter, streetData.Street, filterFunc))
          {
            yield return actionInFilter;
          }
        }
      }
    }

    public ActionInFilter GetFirstAction(Func<ActionInFilter, bool> predicate)
    {
      return this.GetFirstActions(predicate).FirstOrDefault();
    }

    public IEnumerable<ActionInFilter> GetLastPreflopActions()
    {
      return this.GetLastActions(Poker.Streets.Preflop);
    }

    public IEnumerable<ActionInFilter> GetLastActions(Streets street)
    {
      // Assumes the street exists and every row on it has at least one action, because Last throws
      // on an empty row.
      return this.GetStreetOptions(street).ActionRows.Select(x => x.Actions.Last());
    }

    public IEnumerable<ActionInFilter> GetLastVillainsActions(Streets street)
    {
      // Yields null for rows that have no villain action.
      return this.GetStreetOptions(street).ActionRows.Select(x => x.Actions.LastOrDefault(action => action.IsVillainsAction));
    }

    public bool IsFirstAction(ActionInFilter action, Streets street, Func<ActionInFilter, bool> filterFunc)
    {
      var streetFilterOption = this.GetStreetOptions(street);

      // Assumes the street exists. The street's own options decide whether the action is first
      // there.
      if (!streetFilterOption.IsFirstAction(action, filterFunc))
      {
        //checking that given action is first filter player's first by filtered predicate action
        return false;
      }

      // An earlier street counts as claiming the first action when every one of its rows has a
      // matching action. A street with no rows satisfies All as well.
      Func<StreetFilterOptions, bool> isFirstPlayersActionWithPred = (StreetFilterOptions streetData) => streetData.ActionRows.All(y => y.Actions.Any(filterFunc));
      
      //checking that there us no previous streets with appropriate actions which could be first filtered with given street
      return !this.GetPreviousStreetDatas(street).Any(isFirstPlayersActionWithPred);
    }

    /// <summary>
    /// Relies on the enum order of Streets. The result follows list order, not street order.
    /// </summary>
    public IEnumerable<StreetFilterOptions> GetPreviousStreetDatas(Streets street)
    {
      if (street != Poker.Streets.Preflop) //if street is preflop, then nothing to return
      {
        foreach (var streetFilterOption in this.Streets)
        {
          if (streetFilterOption.Street < street)
          {
            yield return streetFilterOption;
          }
        }
      }
    }

    public bool HasMultiplePreflopActionRows()
    {
      // A null street gives a null count, and null > 1 is false, so a missing preflop counts as
      // not having multiple rows.
      return this.GetStreetOptions(Poker.Streets.Preflop)?.ActionRows.Count > 1;
    }

    public Filter AddPreflopActionsRow(params ActionInFilter[] actions)
    {
      return this.AddActionsRow(Poker.Streets.Preflop, actions);
    }

    public Filter AddActionsRow(Streets street, params ActionInFilter[] actions)
    {
      // Creates the street options when missing, then appends the actions as one new row.
      var streetData = this.GetOrCreateStreetOptions(street);

      streetData.AddActionRow(actions);

      return this;
    }
    
    public Positions PlayersPositions()
    {
      // 0 in the hand options means no restriction, so it widens to every position.
      var playersPosition = (Positions)(int)this.HandOptions.GetValue(HandOptionParameters.PlayersPosition);

      if (playersPosition == 0)
      {
        playersPosition = AllPositions;
      }

      // Uses the first preflop player-action position set that is neither empty nor all positions.
      // If there is none, it also widens to all positions.
      var positionsByPlayersAction =
        this.GetAllPlayerActions(Poker.Streets.Preflop)
        .Select(x => x.Positions)
        .NotEqual(AllPositions)
        .NotEqual(default(Positions))
        .FirstOrDefault();

      if (positionsByPlayersAction == 0)
      {
        positionsByPlayersAction = AllPositions;
      }

      // Intersects both sources. For example, hand options of CO|BTN and an action restricted to
      // BTN give BTN.
      return positionsByPlayersAction & playersPosition;
    }

    public Positions VillainsPositions()
    {
      Positions pos = 0;
      // Unions the positions of every preflop villain action. With none, the result is all
      // positions.
      foreach (var actionInFilter in this.GetAllActions(Poker.Streets.Preflop).Where(x => x.IsVillainsAction))
      {
        pos = pos | actionInFilter.Positions;
      }

      if (pos == 0)
      {
        return AllPositions;
      }

      return pos;
    }
    
    /// <summary>
    /// We need a lot of information from filter to check overlaps with other filter, so use this method to get all the properties 2 or few times. 
    /// </summary>
    public Filter PrepareToSubfilterChecking()
    {
      // Removes default streets from the filter itself, so the filter is changed permanently.
      // IsSubfilter and IsDefaultFilterStreet then see only non-default streets.
      this.Streets.RemoveAll(x => x.IsDefault());
      this.isHandStrengthDefault = this.HandStregth.IsDefault();
      this.overlayHelper = new HandOptionsParametersOverlayHelper(this.HandOptions).Build();

      foreach (var action in this.GetAllActions())
      {
        action.PrepareToOverlapCheking();
      }

      return this;
    }

    /// <summary>
    /// Check that given filter is filter's sub-filter. Example: filter1 = [PF,CO] is sub-filter for filter2 = [PF], or filter2 is sup-filter for filter1.
    /// </summary>
    public bool IsSubfilter(Filter other, out bool requiresHitCase)
    {
      // this is the candidate subfilter and other is the wider one. requiresHitCase reports
      // whether matching needs an extra case because other leaves a street or the hand strength
      // open.
      requiresHitCase = false;

      // The wider filter must not constrain hand strength at all.
      if (!other.isHandStrengthDefault)
      {
        return false;
      }

      // Called on other with this as the argument, so every hand option the wider filter sets must
      // be set and overlapping here.
      if (!other.IsHandOptionsOverlap(this))
      {
        return false;
      }

      foreach (var streetFilterOption in this.Streets.Where(x => !x.IsDefault()))
      {
        var otherFiltersStreetOption = other.GetStreetOptions(streetFilterOption.Street);

        //if no street data for the filter - it's default
        if (otherFiltersStreetOption != null && otherFiltersStreetOption.IsDefault())
        {
          otherFiltersStreetOption = null;
        }

        if (otherFiltersStreetOption == null)
        {
          // If the wider filter constrains a later street but not this one, its line can't contain
          // this filter's line.
          if (other.Streets.Any(x => x.Street > streetFilterOption.Street && !x.IsDefault()))
          {
            return false;
          }

          // The wider filter leaves this street open, so matching needs the hit case.
          requiresHitCase = true;
          continue;
        }

        bool streetRequiresHitCase;
        if (!otherFiltersStreetOption.Overlaps(streetFilterOption, out streetRequiresHitCase))
        {
          return false;
        }

        // Any street that needs the hit case makes the whole result need it.
        requiresHitCase |= streetRequiresHitCase;
      }

      // Streets the wider filter constrains but this filter leaves default or absent would make
      // the wider filter narrower there, so this is not a subfilter.
      foreach (var streetFilterOption in other.Streets.Where(x => IsDefaultFilterStreet(x)))
      {
        if (!streetFilterOption.IsDefault())
        {
          return false;
        }
      }
      
      // A hand strength condition here that the wider filter does not share also needs the hit
      // case.
      if (!this.isHandStrengthDefault && this.HandStregth.ContainsHandStrengthConditions)
      {
        requiresHitCase = true;
      }

      return true;
    }

    private bool IsDefaultFilterStreet(StreetFilterOptions streetOption)
    {
      // A missing street counts as default.
      return this.GetStreetOptions(streetOption.Street)?.IsDefault() ?? true;
    }

    /// <summary>
    /// Both filters should be prepared first by calling PrepareToSubfilterChecking() method.
    /// </summary>
    public bool IsHandOptionsOverlap(Filter other)
    {
      // Returns true when this filter has no hand options but the other does. In IsSubfilter this
      // filter is the wider one, so a wider filter with no options covers any narrower one.
      if (this.HandOptions.Count == 0 && other.HandOptions.Count != 0)
      {
        return true;
      }

      // Otherwise every constraint set on this filter must also be set on the other: ranges and
      // positions must overlap, and flags must be equal. A constraint missing from this filter is
      // not checked at all.
      if ((other.HandOptions.Count == 0 && this.HandOptions.Count != 0)
          || (this.overlayHelper.PlayersPosition != null && (other.overlayHelper.PlayersPosition == null || !this.overlayHelper.PlayersPosition.Value.Overlaps(other.overlayHelper.PlayersPosition.Value)))
          || (this.overlayHelper.BigBlindRange != null && (other.overlayHelper.BigBlindRange == null || !this.overlayHelper.BigBlindRange.Overlaps(other.overlayHelper.BigBlindRange, 0)))
          || (this.overlayHelper.ChipsumRange != null && (other.overlayHelper.ChipsumRange == null || !this.overlayHelper.ChipsumRange.Overlaps(other.overlayHelper.ChipsumRange, 0)))
          || (this.overlayHelper.PlayersInHandRange != null && (other.overlayHelper.PlayersInHandRange == null || !this.overlayHelper.PlayersInHandRange.Overlaps(other.overlayHelper.PlayersInHandRange, 0)))
          || (this.overlayHelper.AnteRange != null && (other.overlayHelper.AnteRange == null || !this.overlayHelper.AnteRange.Overlaps(other.overlayHelper.AnteRange, 0)))
          || (this.overlayHelper.BBHiddenRange != null && (other.overlayHelper.BBHiddenRange == null || !this.overlayHelper.BBHiddenRange.Overlaps(other.overlayHelper.BBHiddenRange, 0)))
          || (this.overlayHelper.BuyInHiddenRange != null && (other.overlayHelper.BuyInHiddenRange == null || !this.overlayHelper.BuyInHiddenRange.Overlaps(other.overlayHelper.BuyInHiddenRange, 0)))
          || (this.overlayHelper.HasStraddle != null && (this.overlayHelper.HasStraddle != other.overlayHelper.HasStraddle))
          || (this.overlayHelper.IsFishOnStraddle != null && (this.overlayHelper.IsFishOnStraddle != other.overlayHelper.IsFishOnStraddle))
          || (this.overlayHelper.IsRegOnStraddle != null && (this.overlayHelper.IsRegOnStraddle != other.overlayHelper.IsRegOnStraddle))
          || (this.overlayHelper.IsHeroOnStraddle != null && (this.overlayHelper.IsHeroOnStraddle != other.overlayHelper.IsHeroOnStraddle))
          || (this.overlayHelper.HeroOnBB != null && (this.overlayHelper.HeroOnBB != other.overlayHelper.HeroOnBB))
          || (this.overlayHelper.HeroOnSB != null && (this.overlayHelper.HeroOnSB != other.overlayHelper.HeroOnSB))
          || (this.overlayHelper.HeroOnSbOrBB != null && (this.overlayHelper.HeroOnSbOrBB != other.overlayHelper.HeroOnSbOrBB))
          || (this.overlayHelper.IsZoom != null && (this.overlayHelper.IsZoom != other.overlayHelper.IsZoom))
          || (this.overlayHelper.IsFishOnBB != null && (this.overlayHelper.IsFishOnBB != other.overlayHelper.IsFishOnBB))
          || (this.overlayHelper.IsFishOnSB != null && (this.overlayHelper.IsFishOnSB != other.overlayHelper.IsFishOnSB))
          || (this.overlayHelper.IsFishOnSBorBB != null && (this.overlayHelper.IsFishOnSBorBB != other.overlayHelper.IsFishOnSBorBB))
          || (this.overlayHelper.IsRegsOnBlinds != null && (this.overlayHelper.IsRegsOnBlinds != other.overlayHelper.IsRegsOnBlinds))
          || (this.overlayHelper.IsSomebodyPostedBlindsOutOfQueue != null && (this.overlayHelper.IsSomebodyPostedBlindsOutOfQueue != other.overlayHelper.IsSomebodyPostedBlindsOutOfQueue)))
      {
        return false;
      }

      return true;
    }
  }
}
