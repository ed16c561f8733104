/*
 * Edits a set of display conditions by copying a DisplayOptions object into bindable properties
 * and child view models, then writing them back. SetModel must run first: it builds every range,
 * position, filter, opportunities and rooms view model from the model, raises ModelUpdated, and
 * only then hooks the child view models so that their edits raise Changed. GetModel later folds
 * the current state into a passed-in DisplayOptions and returns it. Several stack size conditions
 * are stored in the model as a pair of ranges, one in big blinds and one in M, while the editor
 * shows one range plus a unit choice, so both methods translate between the two shapes. Rooms are
 * edited as one selection and saved as an including list, an excluding list or no restriction,
 * depending on how many rooms are chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Common.RoomsDialog;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.PopupHudEditor
{
    public partial class DisplayOptionsViewModel : ViewModelBase<DisplayOptions>
    {
        /// <summary>
        /// Raised once near the end of SetModel, after IsSettingModel is cleared and before the
        /// change handlers are attached, so listeners see the fully copied state.
        /// </summary>
        public event Action ModelUpdated;

        /// <summary>
        /// Raised through OnChanged when a child view model hooked in SetModel reports a property
        /// or collection change; the plain flag properties of this class raise PropertyChanged but
        /// the handlers here do not forward them to Changed.
        /// </summary>
        public event Action Changed;

        /// <summary>
        /// Filled from RoomsHelper.AllRooms on first read and cached in the static field, so every
        /// instance returns that same list afterwards.
        /// </summary>
        public static List<Rooms> AllRoomsList => _allRoomsList ?? (_allRoomsList = RoomsHelper.AllRooms.ToList());

        /// <summary>
        /// Replaces every child view model with a new one built from the model, so handlers
        /// attached by an earlier call stay on the discarded objects. The order is significant:
        /// values are copied first, ModelUpdated is raised, and only then are Changed handlers
        /// attached, so the initial copy itself does not raise Changed.
        /// </summary>
        public override void SetModel(DisplayOptions model)
        {
            // Held true while the values below are copied and cleared before ModelUpdated is
            // raised.
            IsSettingModel = true;
                    
            // The players count range gets the default options' range as its second argument and
            // does not allow an open right end.
            PlayersInHandRange = new RangeViewModel(model.InitialPlayersRange, DisplayOptions.Default.InitialPlayersRange) {IsRightInfinityPossible = false};
            BigBlindRange = new RangeViewModel(model.BBRange);
            AnteRange = new RangeViewModel(model.Ante);
            // A stack size condition is kept in the model as a BB range and an M range, and
            // GetModel leaves at most one of them restricted. If the M range is the unrestricted
            // ZeroToInf, the editor shows the BB range and selects the BB unit; otherwise it shows
            // the M range. Example: M = 5..10 and BB = ZeroToInf gives an editor range of 5..10
            // with IsStacksizeInM true.
            if (model.InitialStacksizeInMRange.Equals(Range.ZeroToInf))
            {
                StacksizeRange = new RangeViewModel(model.InitialStacksizeInBBRange);
                IsStacksizeInBB = true;
            }
            else
            {
                StacksizeRange = new RangeViewModel(model.InitialStacksizeInMRange);
                IsStacksizeInM = true;
            }
            // Same choice between the BB and M ranges, here for the effective initial stack size.
            if (model.EffInitialStacksizeInMRange.Equals(Range.ZeroToInf))
            {
                EffStacksizeRange = new RangeViewModel(model.EffInitialStacksizeInBBRange);
                IsInitialEffStacksizeInBB = true;
            }
            else
            {
                EffStacksizeRange = new RangeViewModel(model.EffInitialStacksizeInMRange);
                IsInitialEffStacksizeInM = true;
            }
            // Same choice between the BB and M ranges, for the effective stack against the hero.
            if (model.EffInitialStackVsHeroInM.Equals(Range.ZeroToInf))
            {
                EffStackVsHeroRange = new RangeViewModel(model.EffInitialStackVsHeroInBB);
                IsEffStackVsHeroInBB = true;
            }
            else
            {
                EffStackVsHeroRange = new RangeViewModel(model.EffInitialStackVsHeroInM);
                IsEffStackVsHeroInM = true;
            }
            // Same choice between the BB and M ranges, for the hero's own initial stack.
            if (model.HerosInitialStacksizeInMRange.Equals(Range.ZeroToInf))
            {
                HerosStacksizeRange = new RangeViewModel(model.HerosInitialStacksizeInBBRange);
                IsHerosStacksizeInBB = true;
            }
            else
            {
                HerosStacksizeRange = new RangeViewModel(model.HerosInitialStacksizeInMRange);
                IsHerosStacksizeInM = true;
            }
            // Same choice between the BB and M ranges, for the effective stack among the next
            // players.
            if (model.EffInitialStackAmongNextPlayersInM.Equals(Range.ZeroToInf))
            {
                EffStackAmongNextPlayersRange = new RangeViewModel(model.EffInitialStackAmongNextPlayersInBB);
                IsEffStackAmongNextPlayersInBB = true;
            }
            else
            {
                EffStackAmongNextPlayersRange = new RangeViewModel(model.EffInitialStackAmongNextPlayersInM);
                IsEffStackAmongNextPlayersInM = true;
            }
            // This condition is stored as one range plus a unit flag instead of two ranges, so the
            // range is taken as it is and the M flag is set to the opposite of the stored BB flag.
            EffStackOnFirstActionRange = new RangeViewModel(model.EffStackOnFirstActionRange, Range.ZeroToInf);
            IsEffStackOnFirstActionInBB = model.IsEffStackOnFirstActionInBB;
            IsEffStackOnFirstActionInM = !IsEffStackOnFirstActionInBB;
            // Same single range plus unit flag form as the first action stack range above.
            EffStackOnFirstActionAmongVpipedRange = new RangeViewModel(model.EffStackOnFirstActionAmongVpipedRange, Range.ZeroToInf);
            IsEffStackOnFirstActionAmongVpipedInBB = model.IsEffStackOnFirstActionAmongVpipedInBB;
            IsEffStackOnFirstActionAmongVpipedInM = !model.IsEffStackOnFirstActionAmongVpipedInBB;
            HandsRange = new RangeViewModel(model.HandsRange);
            IsZoom = model.IsZoom;
            IsNotPacific = model.IsNotPacific;
            ChipsumRange = new RangeViewModel(model.Chipsum);
            // Player and hero positions each get their own dialog view model built from the stored
            // position value.
            PlayersPositions = new PositionsDialogViewModel(model.Position);
            HerosPositions = new PositionsDialogViewModel(model.HerosPosition);
            IsReg = model.IsReg;
            IsFish = model.IsFish;
            ShowOnPreflop = model.ShowOnPreflop;
            ShowOnFlop = model.ShowOnFlop;
            ShowOnTurn = model.ShowOnTurn;
            ShowOnRiver = model.ShowOnRiver;
            // The preflop "acts after/before hero" flags map to the model's in position and out of
            // position preflop fields; their setters also recompute IsActsOnPreflopDoesntMatter,
            // and the postflop pair below recomputes IsPositionPostlopDoesntMatter the same way.
            IsActsOnPreflopAfterHero = model.IsInPositionToHeroPreflop;
            IsActsOnPreflopBeforeHero = model.IsOutOfPositionToHeroPreflop;
            IsInPositionToHeroOnPostflop = model.IsInPositionToHero;
            IsOutOfPositionToHeroOnPostflop = model.IsOutOfPositionToHero;
            // The range is clamped to 2..10 right after construction and before the change
            // handlers are attached, so the clamp raises no Changed. Example: a stored 1..12 is
            // shown as 2..10, and GetModel then writes 2..10 back.
            PlayersLeftInHandRange = new RangeViewModel(model.PlayersLeftRange, DisplayOptions.Default.PlayersLeftRange) {IsRightInfinityPossible = false };
            if (PlayersLeftInHandRange.Left < 2.0)
                PlayersLeftInHandRange.Left = 2.0;
            if (PlayersLeftInHandRange.Right > 10.0)
                PlayersLeftInHandRange.Right = 10.0;
            HideIfPlayerFolded = model.HideWhenPlayerFolded;
            // The model keeps filters as ids; here they are resolved to Filter entities for the
            // lists, and GetModel turns them back into ids.
            IncludingFilters = new FiltersListViewModel(model.FiltersToHit.GetEntities<Filter>().ToList());
            ExcludingFilters = new FiltersListViewModel(model.ExcludingFilters.GetEntities<Filter>().ToList());
            IsExcludingFiltersOr = model.IsExcludingFiltersOR;
            IsIncludingFiltersOr = model.IsIncludingFiltersOR;
            IsPlayerDid3bet = model.IsPlayerDid3bet;
            IsPlayerDidCall3bet = model.IsPlayerDidCall3bet;
            IsPlayerDidCallOpenRaise = model.IsPlayerDidCallOpenRaise;
            IsPlayerDidOpenRaise = model.IsPlayerDidOpenRaise;
            IsHuOnFlop = model.IsHuOnFlop;

            // Cleared before ModelUpdated so listeners of that event see the copy as finished.
            IsSettingModel = false;
            ModelUpdated?.Invoke();

            // Handlers are attached only now, to every range and position view model and to both
            // filter item collections; each one just forwards to OnChanged.
            PlayersInHandRange.PropertyChanged += (sender, e) => OnChanged();
            BigBlindRange.PropertyChanged += (sender, e) => OnChanged();
            AnteRange.PropertyChanged += (sender, e) => OnChanged();
            ChipsumRange.PropertyChanged += (sender, e) => OnChanged();
            PlayersPositions.PropertyChanged += (sender, e) => OnChanged();
            HerosPositions.PropertyChanged += (sender, e) => OnChanged();
            HandsRange.PropertyChanged += (sender, e) => OnChanged();
            PlayersLeftInHandRange.PropertyChanged += (sender, e) => OnChanged();
            StacksizeRange.PropertyChanged += (sender, e) => OnChanged();
            HerosStacksizeRange.PropertyChanged += (sender, e) => OnChanged();
            EffStackVsHeroRange.PropertyChanged += (sender, e) => OnChanged();
            EffStacksizeRange.PropertyChanged += (sender, e) => OnChanged();
            EffStackOnFirstActionAmongVpipedRange.PropertyChanged += (sender, e) => OnChanged();
            EffStackOnFirstActionRange.PropertyChanged += (sender, e) => OnChanged();
            EffStackAmongNextPlayersRange.PropertyChanged += (sender, e) => OnChanged();
            IncludingFilters.Items.CollectionChanged += (sender, e) => OnChanged();
            ExcludingFilters.Items.CollectionChanged += (sender, e) => OnChanged();
            // IsIgnored and the straddle flags below are set after the handlers, but as plain
            // properties they do not reach Changed.
            IsIgnored = model.IsIgnored;
            // Created after the other handlers and hooked right away, so its later edits also
            // raise Changed.
            OpportunitiesRange = new RangeViewModel(model.Opportunities, Range.ZeroToInf);
            OpportunitiesRange.PropertyChanged += (sender, e) => OnChanged();
            // A stored opportunities filter is preselected only when its id is non-zero, was
            // marked as set manually and still resolves to a valid Filter; the && chain is
            // evaluated before GetEntityOrThrow, so the lookup runs only for a valid id. In every
            // other case the dialog starts with no selection.
            OpportunitiesFilterDialog = new SelectableMultiEntityViewModel<Filter>(model.OpportuniesFilterId != 0 &&
                model.IsOpportunityFilterIdSetManually && model.OpportuniesFilterId.IsValidEntityId<Filter>() 
                    ? model.OpportuniesFilterId.GetEntityOrThrow<Filter>() 
                    : null, true);
            OpportunitiesFilterDialog.PropertyChanged += (sender, e) => OnChanged();
            // With a non-empty excluding list, the selection is the including list, or all rooms
            // when it is null, minus the excluded rooms; otherwise it is the including list or,
            // when that is null, the cached list of all rooms. Example: including null and
            // excluding {A, B} selects every room except A and B. The rooms dialog is not hooked
            // to Changed.
            if (model.ExcludingRooms != null && model.ExcludingRooms.Count > 0)
                RoomsDialog = new RoomsDialogViewModel(
                    (model.IncludingRooms ?? RoomsHelper.AllRooms).Except(model.ExcludingRooms).ToList(), true);
            else
                RoomsDialog = new RoomsDialogViewModel(model.IncludingRooms ?? AllRoomsList, true);

            // The six straddle conditions are independent flags copied one to one; GetModel writes
            // them back the same way.
            PlayerPostedStraddle = model.PlayerPostedStraddle;
            HeroPostedStraddle = model.HeroPostedStraddle;
            HandHasStraddle = model.HandHasStraddle;
            PlayerNotPostedStraddle = model.PlayerNotPostedStraddle;
            HeroNotPostedStraddle = model.HeroNotPostedStraddle;
            HandHasNotStraddle = model.HandHasNotStraddle;
        }

        /// <summary>
        /// Writes the editor state into the given instance and returns that same instance; it needs
        /// SetModel to have run so every child view model exists. Rooms are written only when the
        /// rooms dialog reports a changed selection, so otherwise the passed object keeps whatever
        /// room lists it already had.
        /// </summary>
        public override DisplayOptions GetModel(DisplayOptions model)
        {
            model.InitialPlayersRange = PlayersInHandRange.GetModel();
            model.BBRange = BigBlindRange.GetModel();
            model.Ante = AnteRange.GetModel();
            model.Chipsum = ChipsumRange.GetModel();

            // Both unit ranges are reset to ZeroToInf first, then a restricted editor range is
            // written only into the range of the selected unit, so at most one of the pair stays
            // restricted. Example: editor range 20..40 with IsStacksizeInBB false sets the M range
            // to 20..40 and leaves BB unrestricted; an unrestricted editor range leaves both at
            // ZeroToInf.
            model.InitialStacksizeInBBRange = Range.ZeroToInf;
            model.InitialStacksizeInMRange = Range.ZeroToInf;
            if (!StacksizeRange.GetModel().Equals(Range.ZeroToInf))
                if (IsStacksizeInBB)
                    model.InitialStacksizeInBBRange = StacksizeRange.GetModel();
                else
                    model.InitialStacksizeInMRange = StacksizeRange.GetModel();

            // Same reset then write for the hero's stack; only IsHerosStacksizeInBB decides the
            // unit, and false means M.
            model.HerosInitialStacksizeInBBRange = Range.ZeroToInf;
            model.HerosInitialStacksizeInMRange = Range.ZeroToInf;
            if (!HerosStacksizeRange.GetModel().Equals(Range.ZeroToInf))
                if (IsHerosStacksizeInBB)
                    model.HerosInitialStacksizeInBBRange = HerosStacksizeRange.GetModel();
                else
                    model.HerosInitialStacksizeInMRange = HerosStacksizeRange.GetModel();
                    
            // Same reset then write for the effective stack against the hero, keyed on
            // IsEffStackVsHeroInBB.
            model.EffInitialStackVsHeroInBB = Range.ZeroToInf;
            model.EffInitialStackVsHeroInM = Range.ZeroToInf;
            if (!EffStackVsHeroRange.GetModel().Equals(Range.ZeroToInf))
                if (IsEffStackVsHeroInBB)
                    model.EffInitialStackVsHeroInBB = EffStackVsHeroRange.GetModel();
                else
                    model.EffInitialStackVsHeroInM = EffStackVsHeroRange.GetModel();

            // Same reset then write for the effective initial stack, keyed on
            // IsInitialEffStacksizeInBB.
            model.EffInitialStacksizeInBBRange = Range.ZeroToInf;
            model.EffInitialStacksizeInMRange = Range.ZeroToInf;
            if (!EffStacksizeRange.GetModel().Equals(Range.ZeroToInf))
                if (IsInitialEffStacksizeInBB)
                    model.EffInitialStacksizeInBBRange = EffStacksizeRange.GetModel();
                else
                    model.EffInitialStacksizeInMRange = EffStacksizeRange.GetModel();

            // Same reset then write for the effective stack among the next players, keyed on
            // IsEffStackAmongNextPlayersInBB.
            model.EffInitialStackAmongNextPlayersInBB = Range.ZeroToInf;
            model.EffInitialStackAmongNextPlayersInM = Range.ZeroToInf;
            if (!EffStackAmongNextPlayersRange.GetModel().Equals(Range.ZeroToInf))
                if (IsEffStackAmongNextPlayersInBB)
                    model.EffInitialStackAmongNextPlayersInBB = EffStackAmongNextPlayersRange.GetModel();
                else
                    model.EffInitialStackAmongNextPlayersInM = EffStackAmongNextPlayersRange.GetModel();

            // These two conditions are written as a range plus the BB flag; the matching M flags
            // are not read here.
            model.EffStackOnFirstActionRange = EffStackOnFirstActionRange.GetModel();
            model.IsEffStackOnFirstActionInBB = IsEffStackOnFirstActionInBB;
            model.EffStackOnFirstActionAmongVpipedRange = EffStackOnFirstActionAmongVpipedRange.GetModel();
            model.IsEffStackOnFirstActionAmongVpipedInBB = IsEffStackOnFirstActionAmongVpipedInBB;
            model.Opportunities = OpportunitiesRange.GetModel();
            model.IsFish = IsFish;
            model.IsReg = IsReg;
            model.IsHuOnFlop = IsHuOnFlop;
            model.IsNotPacific = IsNotPacific;
            model.IsPlayerDid3bet = IsPlayerDid3bet;
            model.IsPlayerDidCall3bet = IsPlayerDidCall3bet;
            model.IsPlayerDidCallOpenRaise = IsPlayerDidCallOpenRaise;
            model.IsPlayerDidOpenRaise = IsPlayerDidOpenRaise;
            model.IsZoom = IsZoom;
            model.ShowOnFlop = ShowOnFlop;
            model.ShowOnPreflop = ShowOnPreflop;
            model.ShowOnTurn = ShowOnTurn;
            model.ShowOnRiver = ShowOnRiver;
            model.IsIgnored = IsIgnored;
            model.PlayersLeftRange = PlayersLeftInHandRange.GetModel();
            model.HideWhenPlayerFolded = HideIfPlayerFolded;
            model.Position = PlayersPositions.GetModel();
            model.HerosPosition = HerosPositions.GetModel();
            // Both filter lists are saved as the ids of their entities.
            model.ExcludingFilters = ExcludingFilters.GetModel().Select(x => x.Id).ToList();
            model.FiltersToHit = IncludingFilters.GetModel().Select(x => x.Id).ToList();
            model.IsExcludingFiltersOR = IsExcludingFiltersOr;
            model.IsIncludingFiltersOR = IsIncludingFiltersOr;
            model.HandsRange = HandsRange.GetModel();
            model.IsInPositionToHero = IsInPositionToHeroOnPostflop;
            model.IsOutOfPositionToHero = IsOutOfPositionToHeroOnPostflop;
            model.IsInPositionToHeroPreflop = IsActsOnPreflopAfterHero;
            model.IsOutOfPositionToHeroPreflop = IsActsOnPreflopBeforeHero;
            // The manual flag follows the chosen id: a non-zero id is marked as set manually and
            // an id of 0 clears the flag. SetModel checks both values before preselecting the
            // filter.
            model.OpportuniesFilterId = OpportunitiesFilterDialog.GetId();
            model.IsOpportunityFilterIdSetManually = model.OpportuniesFilterId != 0;
            // Skipped entirely when the user did not change the room selection.
            if (RoomsDialog.WasSelectionChanged)
            {
                var rooms = RoomsDialog.GetModel();
                // Choosing every room or none removes the room restriction: both lists become
                // null.
                if (rooms.Count == RoomsHelper.RoomsCount || rooms.Count == 0)
                {
                    model.IncludingRooms = null;
                    model.ExcludingRooms = null;
                }
                else if (rooms.Count < RoomsHelper.RoomsCount / 2)
                {
                    model.ExcludingRooms = null;
                    model.IncludingRooms = rooms.ToList();
                }
                else
                {
                    model.IncludingRooms = null;
                    // The excluding list is every room in RoomsHelper.AllRooms that was not
                    // chosen. Example: with 10 rooms and 5 chosen, ExcludingRooms holds the other
                    // 5.
                    model.ExcludingRooms = RoomsHelper.AllRooms.Except(rooms).ToList();
                }
            }

            model.PlayerPostedStraddle = PlayerPostedStraddle;
            model.HeroPostedStraddle = HeroPostedStraddle;
            model.HandHasStraddle = HandHasStraddle;
            model.PlayerNotPostedStraddle = PlayerNotPostedStraddle;
            model.HeroNotPostedStraddle = HeroNotPostedStraddle;
            model.HandHasNotStraddle = HandHasNotStraddle;

            return model;
        }

        /// <summary>
        /// Each property below stores its value and raises PropertyChanged with its own name;
        /// setters do not compare old and new values, so assigning the same value still notifies.
        /// SetModel assigns a new RangeViewModel here, which makes bindings pick up the new
        /// instance.
        /// </summary>
        public RangeViewModel PlayersInHandRange
        {
            get => _playersInHandRange;
            set
            {
                _playersInHandRange = value;
                RaisePropertyChanged("PlayersInHandRange");
            }
        }

        public RangeViewModel BigBlindRange
        {
            get => _bigBlindRange;
            set
            {
                _bigBlindRange = value;
                RaisePropertyChanged("BigBlindRange");
            }
        }

        public RangeViewModel AnteRange
        {
            get => _anteRange;
            set
            {
                _anteRange = value;
                RaisePropertyChanged("AnteRange");
            }
        }

        public RangeViewModel StacksizeRange
        {
            get => _stacksizeRange;
            set
            {
                _stacksizeRange = value;
                RaisePropertyChanged("StacksizeRange");
            }
        }

        /// <summary>
        /// IsStacksizeInM and IsStacksizeInBB together form the unit choice for StacksizeRange;
        /// GetModel reads only IsStacksizeInBB, so anything but true saves the range as M.
        /// </summary>
        public bool IsStacksizeInM
        {
            get => _isStacksizeInM;
            set
            {
                _isStacksizeInM = value;
                RaisePropertyChanged("IsStacksizeInM");
            }
        }

        public bool IsStacksizeInBB
        {
            get => _isStacksizeInBB;
            set
            {
                _isStacksizeInBB = value;
                RaisePropertyChanged("IsStacksizeInBB");
            }
        }

        public RangeViewModel EffStacksizeRange
        {
            get => _effStacksizeRange;
            set
            {
                _effStacksizeRange = value;
                RaisePropertyChanged("EffStacksizeRange");
            }
        }

        /// <summary>
        /// Unit choice for EffStacksizeRange; GetModel reads only IsInitialEffStacksizeInBB.
        /// </summary>
        public bool IsInitialEffStacksizeInM
        {
            get => _isInitialEffStacksizeInM;
            set
            {
                _isInitialEffStacksizeInM = value;
                RaisePropertyChanged("IsInitialEffStacksizeInM");
            }
        }

        public bool IsInitialEffStacksizeInBB
        {
            get => _isInitialEffStacksizeInBB;
            set
            {
                _isInitialEffStacksizeInBB = value;
                RaisePropertyChanged("IsInitialEffStacksizeInBB");
            }
        }

        public RangeViewModel HerosStacksizeRange
        {
            get => _herosStacksizeRange;
            set
            {
                _herosStacksizeRange = value;
                RaisePropertyChanged("HerosStacksizeRange");
            }
        }

        /// <summary>
        /// Unit choice for HerosStacksizeRange; GetModel reads only this BB flag.
        /// </summary>
        public bool IsHerosStacksizeInBB
        {
            get => _isHerosStacksizeInBB;
            set
            {
                _isHerosStacksizeInBB = value;
                RaisePropertyChanged("IsHerosStacksizeInBB");
            }
        }

        public bool IsHerosStacksizeInM
        {
            get => _isHerosStacksizeInM;
            set
            {
                _isHerosStacksizeInM = value;
                RaisePropertyChanged("IsHerosStacksizeInM");
            }
        }

        public RangeViewModel EffStackVsHeroRange
        {
            get => _effStackVsHeroRange;
            set
            {
                _effStackVsHeroRange = value;
                RaisePropertyChanged("EffStackVsHeroRange");
            }
        }

        public RangeViewModel EffStackAmongNextPlayersRange
        {
            get => _effStackAmongNextPlayersRange;
            set
            {
                _effStackAmongNextPlayersRange = value;
                RaisePropertyChanged("EffStackAmongNextPlayersRange");
            }
        }

        /// <summary>
        /// Unit choice for EffStackAmongNextPlayersRange; GetModel reads only this BB flag.
        /// </summary>
        public bool IsEffStackAmongNextPlayersInBB
        {
            get => _isEffStackAmongNextPlayersInBB;
            set
            {
                _isEffStackAmongNextPlayersInBB = value;
                RaisePropertyChanged("IsEffStackAmongNextPlayersInBB");
            }
        }

        public bool IsEffStackAmongNextPlayersInM
        {
            get => _isEffStackAmongNextPlayersInM;
            set
            {
                _isEffStackAmongNextPlayersInM = value;
                RaisePropertyChanged("IsEffStackAmongNextPlayersInM");
            }
        }

        /// <summary>
        /// Unit choice for EffStackVsHeroRange; GetModel reads only this BB flag.
        /// </summary>
        public bool IsEffStackVsHeroInBB
        {
            get => _isEffStackVsHeroInBB;
            set
            {
                _isEffStackVsHeroInBB = value;
                RaisePropertyChanged("IsEffStackVsHeroInBB");
            }
        }

        public bool IsEffStackVsHeroInM
        {
            get => _isEffStackVsHeroInM;
            set
            {
                _isEffStackVsHeroInM = value;
                RaisePropertyChanged("IsEffStackVsHeroInM");
            }
        }

        public RangeViewModel HandsRange
        {
            get => _handsRange;
            set
            {
                _handsRange = value;
                RaisePropertyChanged("HandsRange");
            }
        }

        public bool ConsiderStacksizeInTheEndOfLastHand
        {
            get => _considerStacksizeInTheEndOfLastHand;
            set
            {
                _considerStacksizeInTheEndOfLastHand = value;
                RaisePropertyChanged("ConsiderStacksizeInTheEndOfLastHand");
            }
        }

        public PositionsDialogViewModel PlayersPositions
        {
            get => _playersPositions;
            set
            {
                _playersPositions = value;
                RaisePropertyChanged("PlayersPositions");
            }
        }

        public PositionsDialogViewModel HerosPositions
        {
            get => _herosPositions;
            set
            {
                _herosPositions = value;
                RaisePropertyChanged("HerosPositions");
            }
        }

        /// <summary>
        /// Built in SetModel from the stored filter ids; its Items collection is hooked so adding
        /// or removing a filter raises Changed.
        /// </summary>
        public ListViewModel<Filter, MultiEntityViewModel<Filter>> IncludingFilters
        {
            get => _includingFilters;
            set
            {
                _includingFilters = value;
                RaisePropertyChanged("IncludingFilters");
            }
        }

        public ListViewModel<Filter, MultiEntityViewModel<Filter>> ExcludingFilters
        {
            get => _excludingFilters;
            set
            {
                _excludingFilters = value;
                RaisePropertyChanged("ExcludingFilters");
            }
        }

        public bool IsIncludingFiltersOr
        {
            get => _isIncludingFiltersOr;
            set
            {
                _isIncludingFiltersOr = value;
                RaisePropertyChanged("IsIncludingFiltersOr");
            }
        }

        public bool IsExcludingFiltersOr
        {
            get => _isExcludingFiltersOr;
            set
            {
                _isExcludingFiltersOr = value;
                RaisePropertyChanged("IsExcludingFiltersOr");
            }
        }

        /// <summary>
        /// Setting either postflop position flag stores the value, recomputes
        /// IsPositionPostlopDoesntMatter and then notifies, so the derived flag already holds its
        /// new value when this property's notification fires.
        /// </summary>
        public bool IsInPositionToHeroOnPostflop
        {
            get => _isInPositionToHeroOnPostflop;
            set
            {
                _isInPositionToHeroOnPostflop = value;
                HandlePositionPostflopDoesntMatterChanged();
                RaisePropertyChanged("IsInPositionToHeroOnPostflop");
            }
        }

        public bool IsOutOfPositionToHeroOnPostflop
        {
            get => _isOutOfPositionToHeroOnPostflop;
            set
            {
                _isOutOfPositionToHeroOnPostflop = value;
                HandlePositionPostflopDoesntMatterChanged();
                RaisePropertyChanged("IsOutOfPositionToHeroOnPostflop");
            }
        }

        /// <summary>
        /// Derived from the two postflop flags by HandlePositionPostflopDoesntMatterChanged;
        /// GetModel does not write it to the model.
        /// </summary>
        public bool IsPositionPostlopDoesntMatter
        {
            get => _isPositionPostlopDoesntMatter;
            set
            {
                _isPositionPostlopDoesntMatter = value;
                RaisePropertyChanged("IsPositionPostlopDoesntMatter");
            }
        }

        /// <summary>
        /// Same store, recompute, notify order as the postflop flags, here feeding
        /// IsActsOnPreflopDoesntMatter.
        /// </summary>
        public bool IsActsOnPreflopBeforeHero
        {
            get => _isActsOnPreflopBeforeHero;
            set
            {
                _isActsOnPreflopBeforeHero = value;
                HandleActsOnPreflopDoesntMatterChanged();
                RaisePropertyChanged("IsActsOnPreflopBeforeHero");
            }
        }

        public bool IsActsOnPreflopAfterHero
        {
            get => _isActsOnPreflopAfterHero;
            set
            {
                _isActsOnPreflopAfterHero = value;
                HandleActsOnPreflopDoesntMatterChanged();
                RaisePropertyChanged("IsActsOnPreflopAfterHero");
            }
        }

        /// <summary>
        /// Derived from the two preflop flags by HandleActsOnPreflopDoesntMatterChanged; GetModel
        /// does not write it to the model.
        /// </summary>
        public bool IsActsOnPreflopDoesntMatter
        {
            get => _isActsOnPreflopDoesntMatter;
            set
            {
                _isActsOnPreflopDoesntMatter = value;
                RaisePropertyChanged("IsActsOnPreflopDoesntMatter");
            }
        }

        public bool IsReg
        {
            get => _isReg;
            set
            {
                _isReg = value;
                RaisePropertyChanged("IsReg");
            }
        }

        public bool IsFish
        {
            get => _isFish;
            set
            {
                _isFish = value;
                RaisePropertyChanged("IsFish");
            }
        }

        public bool IsZoom
        {
            get => _isZoom;
            set
            {
                _isZoom = value;
                RaisePropertyChanged("IsZoom");
            }
        }

        public bool IsNotPacific
        {
            get => _isNotPacific;
            set
            {
                _isNotPacific = value;
                RaisePropertyChanged("IsNotPacific");
            }
        }

        public RangeViewModel ChipsumRange
        {
            get => _chipsumRange;
            set
            {
                _chipsumRange = value;
                RaisePropertyChanged("ChipsumRange");
            }
        }

        /// <summary>
        /// Each street setter notifies first and then recomputes IsAllStreetsSelected from all four
        /// street flags.
        /// </summary>
        public bool ShowOnPreflop
        {
            get => _showOnPreflop;
            set
            {
                _showOnPreflop = value;
                RaisePropertyChanged("ShowOnPreflop");
                HandleAllStreetsToggleShouldBeUpdated();
            }
        }

        public bool ShowOnFlop
        {
            get => _showOnFlop;
            set
            {
                _showOnFlop = value;
                RaisePropertyChanged("ShowOnFlop");
                HandleAllStreetsToggleShouldBeUpdated();
            }
        }

        public bool ShowOnTurn
        {
            get => _showOnTurn;
            set
            {
                _showOnTurn = value;
                RaisePropertyChanged("ShowOnTurn");
                HandleAllStreetsToggleShouldBeUpdated();
            }
        }

        public bool ShowOnRiver
        {
            get => _showOnRiver;
            set
            {
                _showOnRiver = value;
                RaisePropertyChanged("ShowOnRiver");
                HandleAllStreetsToggleShouldBeUpdated();
            }
        }

        /// <summary>
        /// SetModel clamps this range to 2..10 when loading; the setter itself does no clamping.
        /// </summary>
        public RangeViewModel PlayersLeftInHandRange
        {
            get => _playersLeftInHandRange;
            set
            {
                _playersLeftInHandRange = value;
                RaisePropertyChanged("PlayersLeftInHandRange");
            }
        }

        public bool HideIfPlayerFolded
        {
            get => _hideIfPlayerFolded;
            set
            {
                _hideIfPlayerFolded = value;
                RaisePropertyChanged("HideIfPlayerFolded");
            }
        }

        /// <summary>
        /// Stored as one range plus IsEffStackOnFirstActionInBB rather than as a BB and M pair.
        /// </summary>
        public RangeViewModel EffStackOnFirstActionRange
        {
            get => _effStackOnFirstAction;
            set
            {
                _effStackOnFirstAction = value;
                RaisePropertyChanged("EffStackOnFirstActionRange");
            }
        }

        public bool IsEffStackOnFirstActionInBB
        {
            get => _isEffStackOnFirstActionInBb;
            set
            {
                _isEffStackOnFirstActionInBb = value;
                RaisePropertyChanged("IsEffStackOnFirstActionInBB");
            }
        }

        public bool IsEffStackOnFirstActionInM
        {
            get => _isEffStackOnFirstActionInM;
            set
            {
                _isEffStackOnFirstActionInM = value;
                RaisePropertyChanged("IsEffStackOnFirstActionInM");
            }
        }

        public RangeViewModel EffStackOnFirstActionAmongVpipedRange
        {
            get => _effStackOnFirstActionAmongVpiped;
            set
            {
                _effStackOnFirstActionAmongVpiped = value;
                RaisePropertyChanged("EffStackOnFirstActionAmongVpipedRange");
            }
        }

        public bool IsEffStackOnFirstActionAmongVpipedInBB
        {
            get => _isEffStackOnFirstActionAmongVpipedInBb;
            set
            {
                _isEffStackOnFirstActionAmongVpipedInBb = value;
                RaisePropertyChanged("IsEffStackOnFirstActionAmongVpipedInBB");
            }
        }

        public bool IsEffStackOnFirstActionAmongVpipedInM
        {
            get => _isEffStackOnFirstActionAmongVpipedInM;
            set
            {
                _isEffStackOnFirstActionAmongVpipedInM = value;
                RaisePropertyChanged("IsEffStackOnFirstActionAmongVpipedInM");
            }
        }

        public bool IsPlayerDidOpenRaise
        {
            get => _isPlayerDidOpenRaise;
            set
            {
                _isPlayerDidOpenRaise = value;
                RaisePropertyChanged("IsPlayerDidOpenRaise");
            }
        }

        public bool IsPlayerDid3bet
        {
            get => _isPlayerDid3bet;
            set
            {
                _isPlayerDid3bet = value;
                RaisePropertyChanged("IsPlayerDid3bet");
            }
        }

        public bool IsPlayerDidCall3bet
        {
            get => _isPlayerDidCall3bet;
            set
            {
                _isPlayerDidCall3bet = value;
                RaisePropertyChanged("IsPlayerDidCall3bet");
            }
        }

        public bool IsPlayerDidCallOpenRaise
        {
            get => _isPlayerDidCallOpenRaise;
            set
            {
                _isPlayerDidCallOpenRaise = value;
                RaisePropertyChanged("IsPlayerDidCallOpenRaise");
            }
        }

        public bool IsHuOnFlop
        {
            get => _isHuOnFlop;
            set
            {
                _isHuOnFlop = value;
                RaisePropertyChanged("IsHuOnFlop");
            }
        }

        /// <summary>
        /// Kept in step with the four street flags by HandleAllStreetsToggleShouldBeUpdated;
        /// GetModel does not write it to the model.
        /// </summary>
        public bool IsAllStreetsSelected
        {
            get => _isAllStreetsSelected;
            set
            {
                _isAllStreetsSelected = value;
                RaisePropertyChanged("IsAllStreetsSelected");
            }
        }

        public bool IsIgnored
        {
            get => _isIgnored;
            set
            {
                _isIgnored = value;
                RaisePropertyChanged("IsIgnored");
            }
        }

        public RangeViewModel OpportunitiesRange
        {
            get => _opportunitiesRange;
            set
            {
                _opportunitiesRange = value;
                RaisePropertyChanged("OpportunitiesRange");
            }
        }

        /// <summary>
        /// Holds the opportunities filter choice; GetModel reads its id and derives
        /// IsOpportunityFilterIdSetManually from it.
        /// </summary>
        public SelectableMultiEntityViewModel<Filter> OpportunitiesFilterDialog
        {
            get => _opportunitiesFilterDialog;
            set
            {
                _opportunitiesFilterDialog = value;
                RaisePropertyChanged("OpportunitiesFilterDialog");
            }
        }

        /// <summary>
        /// GetModel reads its selection only when WasSelectionChanged is set.
        /// </summary>
        public RoomsDialogViewModel RoomsDialog
        {
            get => _roomsDialog;
            set
            {
                _roomsDialog = value;
                RaisePropertyChanged("RoomsDialog");
            }
        }

        public bool PlayerPostedStraddle
        {
            get => _playerPostedStraddle;
            set
            {
                _playerPostedStraddle = value;
                RaisePropertyChanged("PlayerPostedStraddle");
            }
        }

        public bool HeroPostedStraddle
        {
            get => _heroPostedStraddle;
            set
            {
                _heroPostedStraddle = value;
                RaisePropertyChanged("HeroPostedStraddle");
            }
        }

        public bool HandHasStraddle
        {
            get => _handHasStraddle;
            set
            {
                _handHasStraddle = value;
                RaisePropertyChanged("HandHasStraddle");
            }
        }

        public bool PlayerNotPostedStraddle
        {
            get => _playerNotPostedStraddle;
            set
            {
                _playerNotPostedStraddle = value;
                RaisePropertyChanged("PlayerNotPostedStraddle");
            }
        }

        public bool HeroNotPostedStraddle
        {
            get => _heroNotPostedStraddle;
            set
            {
                _heroNotPostedStraddle = value;
                RaisePropertyChanged("HeroNotPostedStraddle");
            }
        }

        public bool HandHasNotStraddle
        {
            get => _handHasNotStraddle;
            set
            {
                _handHasNotStraddle = value;
                RaisePropertyChanged("HandHasNotStraddle");
            }
        }

        /// <summary>
        /// True only when all four streets are shown; it assigns only on a difference, so an
        /// unchanged value raises no extra notification. Example: preflop, flop and turn on with
        /// river off gives false; turning river on flips it to true.
        /// </summary>
        private void HandleAllStreetsToggleShouldBeUpdated()
        {
            var newValue = ShowOnPreflop && ShowOnTurn && ShowOnFlop && ShowOnRiver;
            if (IsAllStreetsSelected != newValue)
                IsAllStreetsSelected = newValue;
        }

        /// <summary>
        /// Shared target of every handler attached in SetModel.
        /// </summary>
        private void OnChanged()
        {
            Changed?.Invoke();
        }

        /// <summary>
        /// The equality binds before ||, so this returns early when IsActsOnPreflopBeforeHero is
        /// true or when the derived flag already equals the negation of IsActsOnPreflopAfterHero;
        /// otherwise it toggles the flag, which then equals !IsActsOnPreflopAfterHero. Example:
        /// after = false and before = false sets the flag to true, after = true and before = false
        /// sets it to false, and before = true leaves it as it was.
        /// </summary>
        private void HandleActsOnPreflopDoesntMatterChanged()
        {
            if (IsActsOnPreflopDoesntMatter == !IsActsOnPreflopAfterHero || IsActsOnPreflopBeforeHero)
                return;

            IsActsOnPreflopDoesntMatter = !IsActsOnPreflopDoesntMatter;
        }

        /// <summary>
        /// Same evaluation as the preflop handler: with IsOutOfPositionToHeroOnPostflop false, the
        /// derived flag ends as !IsInPositionToHeroOnPostflop; with it true, the flag is left
        /// unchanged.
        /// </summary>
        private void HandlePositionPostflopDoesntMatterChanged()
        {
            if (IsPositionPostlopDoesntMatter == !IsInPositionToHeroOnPostflop || IsOutOfPositionToHeroOnPostflop)
                return;

            IsPositionPostlopDoesntMatter = !IsPositionPostlopDoesntMatter;
        }

        /// <summary>
        /// Backing fields for the flag properties above; each one is written only through its
        /// property so PropertyChanged fires.
        /// </summary>
        private bool _isStacksizeInM;
        private bool _isStacksizeInBB;
        private bool _isInitialEffStacksizeInM;
        private bool _isInitialEffStacksizeInBB;
        private bool _isHerosStacksizeInBB;
        private bool _isHerosStacksizeInM;
        private bool _isEffStackAmongNextPlayersInBB;
        private bool _isEffStackAmongNextPlayersInM;
        private bool _isEffStackVsHeroInBB;
        private bool _isEffStackVsHeroInM;
        private bool _considerStacksizeInTheEndOfLastHand;
        private bool _isIncludingFiltersOr;
        private bool _isExcludingFiltersOr;
        private bool _isIgnored;
        private bool _isInPositionToHeroOnPostflop;
        private bool _isOutOfPositionToHeroOnPostflop;
        private bool _isPositionPostlopDoesntMatter;
        private bool _isActsOnPreflopAfterHero;
        private bool _isActsOnPreflopBeforeHero;
        private bool _isActsOnPreflopDoesntMatter;
        private bool _isReg;
        private bool _isFish;
        private bool _isZoom;
        private bool _isNotPacific;
        private bool _showOnPreflop;
        private bool _showOnFlop;
        private bool _showOnTurn;
        private bool _showOnRiver;
        private bool _hideIfPlayerFolded;
        private bool _isEffStackOnFirstActionInBb;
        private bool _isEffStackOnFirstActionInM;
        private bool _isEffStackOnFirstActionAmongVpipedInBb;
        private bool _isEffStackOnFirstActionAmongVpipedInM;
        private bool _isPlayerDidOpenRaise;
        private bool _isPlayerDid3bet;
        private bool _isPlayerDidCall3bet;
        private bool _isPlayerDidCallOpenRaise;
        private bool _isHuOnFlop;
        private bool _isAllStreetsSelected;
        /// <summary>
        /// Public flag set true while SetModel copies the model and false once the copy is done.
        /// </summary>
        public bool IsSettingModel;
        /// <summary>
        /// Backing cache for AllRoomsList; it is static, so one list is shared by all instances.
        /// </summary>
        public static List<Rooms> _allRoomsList;
        private RangeViewModel _playersInHandRange;
        private RangeViewModel _bigBlindRange;
        private RangeViewModel _anteRange;
        private RangeViewModel _stacksizeRange;
        private RangeViewModel _effStacksizeRange;
        private RangeViewModel _herosStacksizeRange;
        private RangeViewModel _effStackVsHeroRange;
        private RangeViewModel _effStackAmongNextPlayersRange;
        private RangeViewModel _handsRange;
        private PositionsDialogViewModel _playersPositions;
        private PositionsDialogViewModel _herosPositions;
        private ListViewModel<Filter, MultiEntityViewModel<Filter>> _includingFilters;
        private ListViewModel<Filter, MultiEntityViewModel<Filter>> _excludingFilters;
        private RangeViewModel _chipsumRange;
        private RangeViewModel _playersLeftInHandRange;
        private RangeViewModel _effStackOnFirstAction;
        private RangeViewModel _effStackOnFirstActionAmongVpiped;
        private RangeViewModel _opportunitiesRange;
        private SelectableMultiEntityViewModel<Filter> _opportunitiesFilterDialog;
        private RoomsDialogViewModel _roomsDialog;
        private bool _playerPostedStraddle;
        private bool _heroPostedStraddle;
        private bool _handHasStraddle;
        private bool _playerNotPostedStraddle;
        private bool _heroNotPostedStraddle;
        private bool _handHasNotStraddle;
    }
}
