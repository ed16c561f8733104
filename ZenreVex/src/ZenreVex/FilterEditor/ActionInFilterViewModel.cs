/*
 * Edits one action condition of a hand filter by unpacking an ActionInFilter into bindable flags
 * and ranges and packing them back. SetModel reads the model's Pars map of ActionParameters keys
 * to numbers: a flag is true when its key is present, and a range takes its bounds from a
 * left/right key pair or from a default. GetModel clears Pars and re-adds a key only for a true
 * flag or for a bound that differs from its range's default, so unchanged settings leave no
 * entries. IsDefault is recomputed by packing the current state whenever the positions, the stat
 * range list or any range changes. Selection changes are published as events through the shared
 * event aggregator.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.FilterEditor
{
    public partial class ActionInFilterViewModel : ViewModelBase<ActionInFilter>, ISelectable
    {
        /// <summary>
        /// True only while SetModel runs. UpdateIsDefault returns early while it is set, because
        /// GetModel reads every range and positions object, and handlers fired during loading would
        /// reach ranges SetModel has not created yet.
        /// </summary>
        bool isFirstConstruct;

        private FilterActionTypes filterActionType;
        private bool isHerosAction;
        private bool isSelected;
        private bool isDefault;
        private PositionsDialogViewModel positions;
        /// <summary>
        /// Copied to and from the model's IsStatRangesAppliedToLeftVillains as is; it has no entry
        /// in Pars.
        /// </summary>
        private bool isStatRangesAppliedToLeftVillains;
        private ListViewModel<FilterStatRange, FilterStatRangeViewModel> statRanges;

        private bool isFirstNonFoldActionOnStreet;
        private bool isLastNonFoldActionOnStreet;

        private bool isFirstPlayersActionOnStreet;
        private bool isLastPlayersActionOnStreet;

        private bool isInPositionToEveryone;
        private bool isOutOfPositionToEveryone;

        /// <summary>
        /// One of a unit pair: SetModel sets exactly one of isStacksizeInBB and isStacksizeInM, and
        /// GetModel checks only isStacksizeInBB to choose which key pair the stack range is written
        /// under.
        /// </summary>
        private bool isStacksizeInBB;
        private bool isStacksizeInM;
        private RangeViewModel stacksizeRange;
        private RangeViewModel stacksizeToInitialPotRange;

        /// <summary>
        /// Unit pair for the effective stack range, chosen and written the same way as the
        /// own-stack pair: only the BB flag decides the key pair on save.
        /// </summary>
        private bool isEffStacksizeInBB;
        private bool isEffStacksizeInM;
        private RangeViewModel effStacksizeRange;
        /// <summary>
        /// Unit pair for the effective stack among VPIP players; only the BB flag is read by
        /// GetModel.
        /// </summary>
        private bool isEffStacksizeAmongVpipedInBB;
        private bool isEffStacksizeAmongVpipedInM;
        private RangeViewModel effStacksizeAmonthVpipedRange;
        private RangeViewModel effStacksizeToPotRange;
        private RangeViewModel effStacksizeToPrevVillActionRange;
        private RangeViewModel effStacksizeToInitialPotRange;

        /// <summary>
        /// Unit pair for the bet size range; SetModel derives it from which amount keys exist,
        /// GetModel uses only the BB flag.
        /// </summary>
        private bool isBetSizeInBB;
        private bool isBetSizeInM;
        private RangeViewModel betSizeRange;
        private RangeViewModel betSizeToPotRange;
        private RangeViewModel betSizeToInitialPotOnStreetRange;
        private RangeViewModel betSizeToPrevVillActionRange;
        private RangeViewModel betSizeToEffStackRange;

        private bool excludeAllIn = false;
        private bool onlyAllin;

        private bool isHero;
        private bool isNotHero;
        private bool isHeroInHand;

        private bool isReg;
        private bool isFish;
        private bool isFishOrAtLeastOneRegLeft;

        private RangeViewModel potBeforeActionRange;
        private int playerId;
        private bool isFirstRaiseOnStreet;
        private bool isInPositionToPlayersVpiped;
        private bool isOutOfPositionToPlayersVpiped;
        /// <summary>
        /// Filled by SetModel with the six ids 0 to 5; it is neither read from nor written to the
        /// model.
        /// </summary>
        private List<int> availablePlayerIds;
        private RangeViewModel playersLeftInHand;

        private bool postedStraddle;
        private bool notPostedStraddle;

        private bool isLimp;
        private bool isNotLimp;
        private bool isCall;

        /// <summary>
        /// Loads every field from the model. Flags come from key presence in Pars, each unit pair
        /// from whether either of its M keys exists, and each range from GetRangeFromModel, which
        /// also subscribes the range to RangeOnPropertyChanged. IsDefault is computed once at the
        /// end, after the guard is lowered.
        /// </summary>
        public override void SetModel(ActionInFilter model)
        {
            // Raise the guard before any handler is wired, so that events fired while loading do
            // not run UpdateIsDefault on a partly built view model.
            isFirstConstruct = true;

            // The filter action type combines the stored action type with the players-action flag;
            // GetModel writes back only the action type it maps to, plus the flag separately.
            FilterActionType = FilterActionTypesHelper.GetType(model.Type, model.IsPlayersAction);
            IsHerosAction = model.IsPlayersAction;

            // A new positions view model is built from the model's positions and subscribed so
            // that any of its property changes recompute IsDefault.
            Positions = new PositionsDialogViewModel(model.Positions);
            Positions.PropertyChanged += PositionsOnPropertyChanged;

            // Each stat range item is wrapped by the factory passed here; the null arguments are
            // passed as they stand.
            StatRanges = new ListViewModel<FilterStatRange, FilterStatRangeViewModel>(model.StatRanges, null, x => new FilterStatRangeViewModel(x, true, null));

            IsStatRangesAppliedToLeftVillains = model.IsStatRangesAppliedToLeftVillains;

            PlayerId = model.PlayerId;
            // The id list is fixed and does not depend on the model.
            AvailablePlayerIds = new List<int>() { 0, 1, 2, 3, 4, 5 };

            // Every boolean condition is stored as a bare key in Pars; its value is not read here,
            // only whether the key exists.
            IsFirstNonFoldActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsFirstNonFoldActionOnStreet);
            IsLastNonFoldActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsLastNonFoldActionOnStreet);

            IsFirstRaiseOnStreet = model.Pars.ContainsKey(ActionParameters.IsFirstRaiseOnStreet);

            IsInPositionToEveryone = model.Pars.ContainsKey(ActionParameters.IsInPositionToEveryone);
            IsOutOfPositionToEveryone = model.Pars.ContainsKey(ActionParameters.IsOutOfPositionToEveryone);

            IsInPositionToPlayersVpiped = model.Pars.ContainsKey(ActionParameters.IsInPositionPostflopToAllVpiped);
            IsOutOfPositionToPlayersVpiped = model.Pars.ContainsKey(ActionParameters.IsOutOfPositionPostflopToAllVpiped);

            IsFirstPlayersActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsFirstPlayersActionOnStreet);
            IsLastPlayersActionOnStreet = model.Pars.ContainsKey(ActionParameters.IsLastPlayersActionOnStreet);

            // The M unit wins if either bound is stored in M; with no bet size keys at all, the BB
            // unit is chosen. For example, Pars holding only AmountInMRight gives IsBetSizeInM
            // true, IsBetSizeInBB false, and the range is read from the M keys with left taken
            // from the default.
            IsBetSizeInM = model.Pars.ContainsKey(ActionParameters.AmountInMLeft)
                || model.Pars.ContainsKey(ActionParameters.AmountInMRight);
            IsBetSizeInBB = !IsBetSizeInM;

            // NotPostedStraddle is read only when PostedStraddle is absent, so after loading the
            // two are never both true even if both keys were stored.
            PostedStraddle = model.Pars.ContainsKey(ActionParameters.PostedStraddle);
            if (!PostedStraddle)
                NotPostedStraddle = model.Pars.ContainsKey(ActionParameters.NotPostedStraddle);

            // Same precedence as the straddle pair: IsLimp wins and IsNotLimp is then left at its
            // previous value.
            IsLimp = model.Pars.ContainsKey(ActionParameters.IsLimp);
            if (!IsLimp)
                IsNotLimp = model.Pars.ContainsKey(ActionParameters.IsNotLimp);

            // Only the key pair of the chosen unit is read; bounds stored under the other unit's
            // keys are ignored.
            if (IsBetSizeInBB)
                BetSizeRange = GetRangeFromModel(model, ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight);
            else
                BetSizeRange = GetRangeFromModel(model, ActionParameters.AmountInMLeft, ActionParameters.AmountInMRight);

            BetSizeToPotRange = GetRangeFromModel(model, ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight);
            BetSizeToInitialPotOnStreetRange = GetRangeFromModel(model, ActionParameters.AmountToInitialPotLeft,
                ActionParameters.AmountToInitialPotRight);
            // This ratio has its own default of 0 to 1 instead of the zero-to-infinity default, so
            // a missing right key loads as 1 and a right bound of 1 is not written back.
            BetSizeToEffStackRange = GetRangeFromModel(model, ActionParameters.BetSizeToEffStackLeft,
                ActionParameters.BetSizeToEffStackRight, new Range(0, 1));
            // Set after GetRangeFromModel has already subscribed the range, while the guard still
            // suppresses UpdateIsDefault.
            BetSizeToEffStackRange.IsRightInfinityPossible = false;
            BetSizeToPrevVillActionRange = GetRangeFromModel(model, ActionParameters.AmountToPrevActionLeft,
                ActionParameters.AmountToPrevActionRight);

            IsHero = model.Pars.ContainsKey(ActionParameters.IsHeroByNickname);

            PotBeforeActionRange = GetRangeFromModel(model, ActionParameters.PotBeforeActionLeft, ActionParameters.PotBeforeActionRight);

            StacksizeToInitialPotRange = GetRangeFromModel(model, ActionParameters.StacksizeToInitPotLeft, ActionParameters.StacksizeToInitPotRight);

            // The stack size unit is derived from key presence just like the bet size unit: an M
            // key on either side selects M, otherwise BB.
            IsStacksizeInM = model.Pars.ContainsKey(ActionParameters.StacksizeInMLeft)
                || model.Pars.ContainsKey(ActionParameters.StacksizeInMRight);
            IsStacksizeInBB = !IsStacksizeInM;

            if (IsStacksizeInBB)
                StacksizeRange = GetRangeFromModel(model, ActionParameters.StacksizeInBBLeft,
                    ActionParameters.StacksizeInBBRight);
            else
                StacksizeRange = GetRangeFromModel(model, ActionParameters.StacksizeInMLeft,
                    ActionParameters.StacksizeInMRight);

            IsEffStacksizeInM = model.Pars.ContainsKey(ActionParameters.EffStacksizeInMLeft)
                                || model.Pars.ContainsKey(ActionParameters.EffStacksizeInMRight);
            IsEffStacksizeInBB = !IsEffStacksizeInM;

            if (IsEffStacksizeInBB)
                EffStacksizeRange = GetRangeFromModel(model, ActionParameters.EffStacksizeInBBLeft,
                    ActionParameters.EffStacksizeInBBRight);
            else
                EffStacksizeRange = GetRangeFromModel(model, ActionParameters.EffStacksizeInMLeft,
                    ActionParameters.EffStacksizeInMRight);

            EffStacksizeToPotRange = GetRangeFromModel(model, ActionParameters.EffStacksizeToPotLeft,
                ActionParameters.EffStacksizeToPotRight);
            EffStacksizeToPrevVillActionRange = GetRangeFromModel(model, ActionParameters.EffStacksizeToPrevActionLeft,
                ActionParameters.EffStacksizeToPrevActionRight);

            EffStacksizeToInitialPotRange = GetRangeFromModel(model, ActionParameters.EffStacksizeToInitPotLeft,
                ActionParameters.EffStacksizeToInitPotRight);

            // The same unit rule applied to the effective stack among VPIP players.
            IsEffStacksizeAmongVpipedInM = model.Pars.ContainsKey(ActionParameters.EffStacksizeAmongVpipedInMLeft)
                                || model.Pars.ContainsKey(ActionParameters.EffStacksizeAmongVpipedInMRight);
            IsEffStacksizeAmongVpipedInBB = !IsEffStacksizeAmongVpipedInM;

            if (IsEffStacksizeAmongVpipedInBB)
                EffStacksizeAmonthVpipedRange = GetRangeFromModel(model, ActionParameters.EffStacksizeAmongVpipedInBBLeft,
                    ActionParameters.EffStacksizeAmongVpipedInBBRight);
            else
                EffStacksizeAmonthVpipedRange = GetRangeFromModel(model, ActionParameters.EffStacksizeAmongVpipedInMLeft,
                    ActionParameters.EffStacksizeAmongVpipedInMRight);

            OnlyAllin = model.Pars.ContainsKey(ActionParameters.OnlyAllin);
            ExcludeAllIn = model.Pars.ContainsKey(ActionParameters.ExcludeAllin);

            IsReg = model.Pars.ContainsKey(ActionParameters.IsReg);
            IsFish = model.Pars.ContainsKey(ActionParameters.IsFish);
            IsFishOrAtLeastOneRegLeft = model.Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft);

            IsHeroInHand = model.Pars.ContainsKey(ActionParameters.IsHeroLeftInHand);
            IsNotHero = model.Pars.ContainsKey(ActionParameters.IsNotHeroByNickname);

            // Players left in hand defaults to 2 to 10, so only a bound that differs from 2 or 10
            // is saved; the value returned by DisableRightInfinity is what is stored.
            PlayersLeftInHand = GetRangeFromModel(model, ActionParameters.PlayersLeftInHandLeft,
                ActionParameters.PlayersLeftInHandRight, new Range(2, 10)).DisableRightInfinity();

            // Subscribed after all items are loaded; only changes to the collection itself trigger
            // a recompute, not edits inside an existing item.
            StatRanges.Items.CollectionChanged += StatNamesOnCollectionChanged;

            // Derived from the stored type on load only; GetModel does not write it, and its
            // setter affects nothing else here.
            IsCall = model.Type == ActionTypes.Call;

            // Lower the guard and compute IsDefault once now that every range and list exists.
            isFirstConstruct = false;

            UpdateIsDefault();
        }

        /// <summary>
        /// Writes the view model's state into the given model and returns it. Type, players-action
        /// flag, positions, stat ranges, the left-villains flag and player id are assigned
        /// directly; everything else goes through Pars, which is cleared first and rebuilt by
        /// SetBoolToModel and SetRangeToModel.
        /// </summary>
        public override ActionInFilter GetModel(ActionInFilter model)
        {
            // The filter action type is mapped back to a plain action type; the players-action
            // part is stored separately in IsPlayersAction.
            model.Type = FilterActionTypesHelper.GetActionType(FilterActionType);
            model.IsPlayersAction = IsHerosAction;
            model.Positions = Positions.GetModel();
            model.StatRanges = StatRanges.GetModel();

            model.IsStatRangesAppliedToLeftVillains = IsStatRangesAppliedToLeftVillains;
            model.PlayerId = PlayerId;

            // Pars is cleared so that each key is added again only when its flag is true or its
            // bound is not the default; anything not re-added reads back as false or default on
            // the next SetModel.
            model.Pars.Clear();

            // The order of these calls does not matter to the result, because every key is
            // distinct and added at most once after the clear.
            SetBoolToModel(IsFirstNonFoldActionOnStreet, ActionParameters.IsFirstNonFoldActionOnStreet);
            SetBoolToModel(IsLastNonFoldActionOnStreet, ActionParameters.IsLastNonFoldActionOnStreet);

            SetBoolToModel(IsFirstPlayersActionOnStreet, ActionParameters.IsFirstPlayersActionOnStreet);
            SetBoolToModel(IsLastPlayersActionOnStreet, ActionParameters.IsLastPlayersActionOnStreet);

            SetBoolToModel(IsFirstRaiseOnStreet, ActionParameters.IsFirstRaiseOnStreet);

            SetBoolToModel(IsInPositionToEveryone, ActionParameters.IsInPositionToEveryone);
            SetBoolToModel(IsOutOfPositionToEveryone, ActionParameters.IsOutOfPositionToEveryone);

            SetBoolToModel(IsInPositionToPlayersVpiped, ActionParameters.IsInPositionPostflopToAllVpiped);
            SetBoolToModel(IsOutOfPositionToPlayersVpiped, ActionParameters.IsOutOfPositionPostflopToAllVpiped);

            SetBoolToModel(PostedStraddle, ActionParameters.PostedStraddle);
            SetBoolToModel(NotPostedStraddle, ActionParameters.NotPostedStraddle);

            SetBoolToModel(IsLimp, ActionParameters.IsLimp);
            SetBoolToModel(IsNotLimp, ActionParameters.IsNotLimp);

            // Only the key pair of the current unit is written, so switching unit drops any bounds
            // saved under the other unit's keys.
            if (IsBetSizeInBB)
                SetRangeToModel(BetSizeRange, ActionParameters.AmountInBBLeft, ActionParameters.AmountInBBRight);
            else
                SetRangeToModel(BetSizeRange, ActionParameters.AmountInMLeft, ActionParameters.AmountInMRight);

            SetRangeToModel(BetSizeToPotRange, ActionParameters.AmountToPotLeft, ActionParameters.AmountToPotRight);
            // Compared against its 0 to 1 default, so a bound equal to 0 or 1 is omitted.
            SetRangeToModel(BetSizeToEffStackRange, ActionParameters.BetSizeToEffStackLeft,
                ActionParameters.BetSizeToEffStackRight);
            SetRangeToModel(BetSizeToInitialPotOnStreetRange, ActionParameters.AmountToInitialPotLeft,
                ActionParameters.AmountToInitialPotRight);
            SetRangeToModel(BetSizeToPrevVillActionRange, ActionParameters.AmountToPrevActionLeft,
                ActionParameters.AmountToPrevActionRight);

            //###  stacksize
            if (IsStacksizeInBB)
                SetRangeToModel(StacksizeRange, ActionParameters.StacksizeInBBLeft, ActionParameters.StacksizeInBBRight);
            else
                SetRangeToModel(StacksizeRange, ActionParameters.StacksizeInMLeft, ActionParameters.StacksizeInMRight);
            //to initial pot
            SetRangeToModel(StacksizeToInitialPotRange, ActionParameters.StacksizeToInitPotLeft, ActionParameters.StacksizeToInitPotRight);

            //### effStacksize
            if (IsEffStacksizeInBB)
                SetRangeToModel(EffStacksizeRange, ActionParameters.EffStacksizeInBBLeft, ActionParameters.EffStacksizeInBBRight);
            else
                SetRangeToModel(EffStacksizeRange, ActionParameters.EffStacksizeInMLeft, ActionParameters.EffStacksizeInMRight);
            //eff stacksize vpiped
            if (IsEffStacksizeAmongVpipedInBB)
                SetRangeToModel(EffStacksizeAmonthVpipedRange, ActionParameters.EffStacksizeAmongVpipedInBBLeft,
                    ActionParameters.EffStacksizeAmongVpipedInBBRight);
            else
                SetRangeToModel(EffStacksizeAmonthVpipedRange, ActionParameters.EffStacksizeAmongVpipedInMLeft,
                    ActionParameters.EffStacksizeAmongVpipedInMRight);
            //to pot
            SetRangeToModel(EffStacksizeToPotRange, ActionParameters.EffStacksizeToPotLeft, ActionParameters.EffStacksizeToPotRight);
            //to prev action
            SetRangeToModel(EffStacksizeToPrevVillActionRange, ActionParameters.EffStacksizeToPrevActionLeft,
                ActionParameters.EffStacksizeToPrevActionRight);

            SetRangeToModel(EffStacksizeToInitialPotRange, ActionParameters.EffStacksizeToInitPotLeft,
                ActionParameters.EffStacksizeToInitPotRight);

            // Compared against the 2 to 10 default set in SetModel.
            SetRangeToModel(PlayersLeftInHand, ActionParameters.PlayersLeftInHandLeft, ActionParameters.PlayersLeftInHandRight);

            SetRangeToModel(PotBeforeActionRange, ActionParameters.PotBeforeActionLeft, ActionParameters.PotBeforeActionRight);

            SetBoolToModel(OnlyAllin, ActionParameters.OnlyAllin);
            SetBoolToModel(ExcludeAllIn, ActionParameters.ExcludeAllin);

            SetBoolToModel(IsFish, ActionParameters.IsFish);
            SetBoolToModel(IsReg, ActionParameters.IsReg);
            SetBoolToModel(IsFishOrAtLeastOneRegLeft, ActionParameters.IsFishOrAtLeast2RegsLeft);

            SetBoolToModel(IsHero, ActionParameters.IsHeroByNickname);
            SetBoolToModel(IsNotHero, ActionParameters.IsNotHeroByNickname);
            SetBoolToModel(IsHeroInHand, ActionParameters.IsHeroLeftInHand);

            // The same instance that was passed in is returned, now holding the current state.
            return model;
        }

        /// <summary>
        /// Adds the key with value 1 for a true flag and adds nothing for a false one, since
        /// SetModel treats only key presence as true.
        /// </summary>
        private void SetBoolToModel(bool boolVal, ActionParameters boolPar)
        {
            if (boolVal)
                Model.Pars.Add(boolPar, 1);
        }

        /// <summary>
        /// Each bound is written only when it differs from the range's own default by more than
        /// 1e-06. With a default of 0 to 1 and a range of 0.5 to 1, only the left key is added with
        /// 0.5; a range of 0 to 1 adds nothing.
        /// </summary>
        private void SetRangeToModel(RangeViewModel rangeVm, ActionParameters left, ActionParameters right)
        {
            if (!rangeVm.Left.IsAlmostEqual(rangeVm.DefaultValue.Left, 1e-06))
                Model.Pars.Add(left, rangeVm.Left);

            if (!rangeVm.Right.IsAlmostEqual(rangeVm.DefaultValue.Right, 1e-06))
                Model.Pars.Add(right, rangeVm.Right);
        }

        /// <summary>
        /// Builds a range view model from a left/right key pair, falling back to the default for
        /// each missing key independently, keeps the default so SetRangeToModel can omit unchanged
        /// bounds, and subscribes it so edits recompute IsDefault.
        /// </summary>
        private RangeViewModel GetRangeFromModel(ActionInFilter model, ActionParameters left,
            ActionParameters right, Range defaultRange = null)
        {
            // Both locals are overwritten by TryGetValue or by the default before use; the zeros
            // are only initial values.
            double leftRange = 0, rightRange = 0;
            // Without a default argument the shared zero-to-infinity range is used for both the
            // fallback and the later comparison.
            if (defaultRange == null)
                defaultRange =
                    Range.ZeroToInfInstance;
            // A stored left bound with no stored right bound gives a mixed range, for example left
            // 5 from Pars and right from the default.
            if (!model.Pars.TryGetValue(left, out leftRange))
                leftRange = defaultRange.Left;
            if (!model.Pars.TryGetValue(right, out rightRange))
                rightRange = defaultRange.Right;

            // The default range is passed as well, so the comparison on save uses the same values
            // that were used as fallback on load.
            RangeViewModel range = new RangeViewModel(new Range(leftRange, rightRange), defaultRange);
            // Every range created here is subscribed, so any property change on it recomputes
            // IsDefault.
            range.PropertyChanged += RangeOnPropertyChanged;
            return range;
        }

        /// <summary>
        /// Setting it raises no property change and does not recompute IsDefault.
        /// </summary>
        public FilterActionTypes FilterActionType
        {
            get { return filterActionType; }
            set
            {
                filterActionType = value;
            }
        }

        /// <summary>
        /// Plain field access with no notification; SetModel and GetModel copy it to and from
        /// IsPlayersAction.
        /// </summary>
        public bool IsHerosAction
        {
            get { return isHerosAction; }
            set { isHerosAction = value; }
        }

        /// <summary>
        /// Publishes an aggregator event only when the value actually changes: selected when it
        /// becomes true, unselected when it becomes false. Setting the same value again still
        /// raises PropertyChanged but publishes nothing.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // Despite its name, this holds whether the value is changing, not the previous
                // value.
                bool oldVal = isSelected != value;
                isSelected = value;
                RaisePropertyChanged("IsSelected");

                if (oldVal && value)
                    global::Common.Workflow.EventAggregator.GetEvent<ActionInFilterSelected>().Publish(this);
                if (oldVal && !value)
                    global::Common.Workflow.EventAggregator.GetEvent<ActionInFilterUnselected>().Publish(this);
            }
        }

        /// <summary>
        /// Reflects whether GetModel currently produces a default model; UpdateIsDefault sets it
        /// only when the result differs from the current value.
        /// </summary>
        public bool IsDefault
        {
            get { return isDefault; }
            set
            {
                isDefault = value;
                RaisePropertyChanged("IsDefault");
            }
        }

        /// <summary>
        /// SetModel subscribes to the new instance after assigning it here; assigning through this
        /// setter alone adds no subscription.
        /// </summary>
        public PositionsDialogViewModel Positions
        {
            get { return positions; }
            set
            {
                positions = value;
                RaisePropertyChanged("Positions");
            }
        }

        public bool IsStatRangesAppliedToLeftVillains
        {
            get { return isStatRangesAppliedToLeftVillains; }
            set
            {
                isStatRangesAppliedToLeftVillains = value;
                RaisePropertyChanged("IsStatRangesAppliedToLeftVillains");
            }
        }

        public ListViewModel<FilterStatRange, FilterStatRangeViewModel> StatRanges
        {
            get { return statRanges; }
            set
            {
                statRanges = value;
                RaisePropertyChanged("StatRanges");
            }
        }

        public bool IsFirstNonFoldActionOnStreet
        {
            get { return isFirstNonFoldActionOnStreet; }
            set
            {
                isFirstNonFoldActionOnStreet = value;
                RaisePropertyChanged("IsFirstNonFoldActionOnStreet");
            }
        }

        public bool IsLastNonFoldActionOnStreet
        {
            get { return isLastNonFoldActionOnStreet; }
            set
            {
                isLastNonFoldActionOnStreet = value;
                RaisePropertyChanged("IsLastNonFoldActionOnStreet");
            }
        }


        public bool IsFirstPlayersActionOnStreet
        {
            get { return isFirstPlayersActionOnStreet; }
            set
            {
                isFirstPlayersActionOnStreet = value;
                RaisePropertyChanged("IsFirstPlayersActionOnStreet");
            }
        }

        public bool IsLastPlayersActionOnStreet
        {
            get { return isLastPlayersActionOnStreet; }
            set
            {
                isLastPlayersActionOnStreet = value;
                RaisePropertyChanged("IsLastPlayersActionOnStreet");
            }
        }

        public bool IsInPositionToEveryone
        {
            get { return isInPositionToEveryone; }
            set
            {
                isInPositionToEveryone = value;
                RaisePropertyChanged("IsInPositionToEveryone");
            }
        }

        public bool IsOutOfPositionToEveryone
        {
            get { return isOutOfPositionToEveryone; }
            set
            {
                isOutOfPositionToEveryone = value;
                RaisePropertyChanged("IsOutOfPositionToEveryone");
            }
        }

        /// <summary>
        /// Setting a unit flag does not recompute IsDefault by itself; only positions, the stat
        /// list and range edits do, or an outside call to UpdateIsDefault.
        /// </summary>
        public bool IsStacksizeInBB
        {
            get { return isStacksizeInBB; }
            set
            {
                isStacksizeInBB = value;
                RaisePropertyChanged("IsStacksizeInBB");
            }
        }

        /// <summary>
        /// In M
        /// </summary>
        public bool IsStacksizeInM
        {
            get { return isStacksizeInM; }
            set
            {
                isStacksizeInM = value;
                RaisePropertyChanged("IsStacksizeInM");
            }
        }

        public RangeViewModel StacksizeRange
        {
            get { return stacksizeRange; }
            set
            {
                stacksizeRange = value;
                RaisePropertyChanged("StacksizeRange");
            }
        }

        public RangeViewModel StacksizeToInitialPotRange
        {
            get { return stacksizeToInitialPotRange; }
            set
            {
                stacksizeToInitialPotRange = value;
                RaisePropertyChanged("StacksizeToInitialPotRange");
            }
        }

        public bool IsEffStacksizeInBB
        {
            get { return isEffStacksizeInBB; }
            set
            {
                isEffStacksizeInBB = value;
                RaisePropertyChanged("IsEffStackOnFirstActionInBB");
            }
        }

        /// <summary>
        /// In M
        /// </summary>
        public bool IsEffStacksizeInM
        {
            get { return isEffStacksizeInM; }
            set
            {
                isEffStacksizeInM = value;
                RaisePropertyChanged("IsInitialEffStacksizeInM");
            }
        }

        public RangeViewModel EffStacksizeRange
        {
            get { return effStacksizeRange; }
            set
            {
                effStacksizeRange = value;
                RaisePropertyChanged("EffStackOnFirstActionRange");
            }
        }

        public bool IsEffStacksizeAmongVpipedInBB
        {
            get { return isEffStacksizeAmongVpipedInBB; }
            set
            {
                isEffStacksizeAmongVpipedInBB = value;
                RaisePropertyChanged("IsEffStackOnFirstActionAmongVpipedInBB");
            }
        }

        public bool IsEffStacksizeAmongVpipedInM
        {
            get { return isEffStacksizeAmongVpipedInM; }
            set
            {
                isEffStacksizeAmongVpipedInM = value;
                RaisePropertyChanged("IsEffStackOnFirstActionAmongVpipedInM");
            }
        }

        public RangeViewModel EffStacksizeAmonthVpipedRange
        {
            get { return effStacksizeAmonthVpipedRange; }
            set
            {
                effStacksizeAmonthVpipedRange = value;
                RaisePropertyChanged("EffStacksizeAmonthVpipedRange");
            }
        }

        public RangeViewModel EffStacksizeToPotRange
        {
            get { return effStacksizeToPotRange; }
            set
            {
                effStacksizeToPotRange = value;
                RaisePropertyChanged("EffStacksizeToPotRange");
            }
        }

        public RangeViewModel EffStacksizeToPrevVillActionRange
        {
            get { return effStacksizeToPrevVillActionRange; }
            set
            {
                effStacksizeToPrevVillActionRange = value;
                RaisePropertyChanged("EffStacksizeToPrevVillActionRange");
            }
        }

        public RangeViewModel EffStacksizeToInitialPotRange
        {
            get { return effStacksizeToInitialPotRange; }
            set
            {
                effStacksizeToInitialPotRange = value;
                RaisePropertyChanged("EffStacksizeToInitialPotRange");
            }
        }

        /// <summary>
        /// When this is false, GetModel writes the bet size range under the M keys regardless of
        /// IsBetSizeInM.
        /// </summary>
        public bool IsBetSizeInBB
        {
            get { return isBetSizeInBB; }
            set
            {
                isBetSizeInBB = value;
                RaisePropertyChanged("IsBetSizeInBB");
            }
        }

        /// <summary>
        /// In M
        /// </summary>
        public bool IsBetSizeInM
        {
            get { return isBetSizeInM; }
            set
            {
                isBetSizeInM = value;
                RaisePropertyChanged("IsBetSizeInM");
            }
        }

        public RangeViewModel BetSizeRange
        {
            get { return betSizeRange; }
            set
            {
                betSizeRange = value;
                RaisePropertyChanged("BetSizeRange");
            }
        }

        public RangeViewModel BetSizeToPotRange
        {
            get { return betSizeToPotRange; }
            set
            {
                betSizeToPotRange = value;
                RaisePropertyChanged("BetSizeToPotRange");
            }
        }

        public RangeViewModel BetSizeToInitialPotOnStreetRange
        {
            get { return betSizeToInitialPotOnStreetRange; }
            set
            {
                betSizeToInitialPotOnStreetRange = value;
                RaisePropertyChanged("BetSizeToInitialPotOnStreetRange");
            }
        }

        public RangeViewModel BetSizeToPrevVillActionRange
        {
            get { return betSizeToPrevVillActionRange; }
            set
            {
                betSizeToPrevVillActionRange = value;
                RaisePropertyChanged("BetSizeToPrevVillActionRange");
            }
        }

        /// <summary>
        /// Its right bound cannot be infinity, since SetModel turns that off after creating it.
        /// </summary>
        public RangeViewModel BetSizeToEffStackRange
        {
            get { return betSizeToEffStackRange; }
            set
            {
                betSizeToEffStackRange = value;
                RaisePropertyChanged("BetSizeToEffStackRange");
            }
        }

        public bool ExcludeAllIn
        {
            get { return excludeAllIn; }
            set
            {
                excludeAllIn = value;
                RaisePropertyChanged("ExcludeAllIn");
            }
        }

        /// <summary>
        /// Loaded and saved independently of ExcludeAllIn; both keys can be written if both flags
        /// are true.
        /// </summary>
        public bool OnlyAllin
        {
            get { return onlyAllin; }
            set
            {
                onlyAllin = value;
                RaisePropertyChanged("OnlyAllin");
            }
        }

        public bool IsHero
        {
            get { return isHero; }
            set
            {
                isHero = value;
                RaisePropertyChanged("IsHero");
            }
        }

        public bool IsNotHero
        {
            get { return isNotHero; }
            set
            {
                isNotHero = value;
                RaisePropertyChanged("IsNotHero");
            }
        }

        public bool IsHeroInHand
        {
            get { return isHeroInHand; }
            set
            {
                isHeroInHand = value;
                RaisePropertyChanged("IsHeroInHand");
            }
        }

        public bool IsReg
        {
            get { return isReg; }
            set
            {
                isReg = value;
                RaisePropertyChanged("IsReg");
            }
        }

        public bool IsFish
        {
            get { return isFish; }
            set
            {
                isFish = value;
                RaisePropertyChanged("IsFish");
            }
        }

        public bool IsFishOrAtLeastOneRegLeft
        {
            get { return isFishOrAtLeastOneRegLeft; }
            set
            {
                isFishOrAtLeastOneRegLeft = value;
                RaisePropertyChanged("IsFishOrAtLeastOneRegLeft");
            }
        }

        public RangeViewModel PotBeforeActionRange
        {
            get { return potBeforeActionRange; }
            set
            {
                potBeforeActionRange = value;
                RaisePropertyChanged("PotBeforeActionRange");
            }
        }

        /// <summary>
        /// Copied to and from the model directly rather than through Pars.
        /// </summary>
        public int PlayerId
        {
            get { return playerId; }
            set
            {
                playerId = value;
                RaisePropertyChanged("PlayerId");
            }
        }

        public bool IsFirstRaiseOnStreet
        {
            get { return isFirstRaiseOnStreet; }
            set
            {
                isFirstRaiseOnStreet = value;
                RaisePropertyChanged("IsFirstRaiseOnStreet");
            }
        }

        public bool IsInPositionToPlayersVpiped
        {
            get { return isInPositionToPlayersVpiped; }
            set
            {
                isInPositionToPlayersVpiped = value;
                RaisePropertyChanged("IsInPositionToPlayersVpiped");
            }
        }

        public bool IsOutOfPositionToPlayersVpiped
        {
            get { return isOutOfPositionToPlayersVpiped; }
            set
            {
                isOutOfPositionToPlayersVpiped = value;
                RaisePropertyChanged("IsOutOfPositionToPlayersVpiped");
            }
        }

        /// <summary>
        /// Setting a new list raises no property change.
        /// </summary>
        public List<int> AvailablePlayerIds
        {
            get { return availablePlayerIds; }
            set
            {
                availablePlayerIds = value;
            }
        }

        /// <summary>
        /// Its default is 2 to 10 with no infinite right bound.
        /// </summary>
        public RangeViewModel PlayersLeftInHand
        {
            get { return playersLeftInHand; }
            set
            {
                playersLeftInHand = value;
                RaisePropertyChanged("PlayersLeftInHand");
            }
        }

        public bool PostedStraddle
        {
            get { return postedStraddle; }
            set
            {
                postedStraddle = value;
                RaisePropertyChanged("PostedStraddle");
            }
        }

        public bool NotPostedStraddle
        {
            get { return notPostedStraddle; }
            set
            {
                notPostedStraddle = value;
                RaisePropertyChanged("NotPostedStraddle");
            }
        }

        public bool IsLimp
        {
            get { return isLimp; }
            set
            {
                isLimp = value;
                RaisePropertyChanged("IsLimp");
            }
        }

        public bool IsNotLimp
        {
            get { return isNotLimp; }
            set
            {
                isNotLimp = value;
                RaisePropertyChanged("IsNotLimp");
            }
        }

        public bool IsCall
        {
            get { return isCall; }
            set
            {
                isCall = value;
                RaisePropertyChanged("IsCall");
            }
        }

        /// <summary>
        /// Recomputes IsDefault by packing the current state through GetModel and asking the result
        /// whether it is default. It does nothing while SetModel is loading. It is public, so a
        /// change that does not go through the subscribed handlers, such as a flag toggle, can
        /// trigger the recompute from outside.
        /// </summary>
        public void UpdateIsDefault()
        {
            if (isFirstConstruct)
                return;

            // This uses the parameterless GetModel, so each recompute packs the whole state again,
            // including clearing and refilling Pars.
            bool isDefault = GetModel().IsDefault();
            // Assigning only on a real change avoids raising IsDefault notifications when the
            // result is the same.
            if (isDefault != IsDefault)
                IsDefault = isDefault;
        }

        /// <summary>
        /// Any property change on the positions view model, whatever its name, triggers a
        /// recompute.
        /// </summary>
        private void PositionsOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            UpdateIsDefault();
        }

        /// <summary>
        /// Fires for additions, removals and replacements in the stat range list; edits inside an
        /// existing item do not reach this handler.
        /// </summary>
        private void StatNamesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            UpdateIsDefault();
        }

        /// <summary>
        /// Shared by every range created through GetRangeFromModel, so an edit to any bound
        /// recomputes IsDefault.
        /// </summary>
        private void RangeOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            UpdateIsDefault();
        }

    }
}
