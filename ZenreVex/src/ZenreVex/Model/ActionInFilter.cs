/*
 * Describes one action condition inside a filter: the action type, whether it is the player's or a
 * villain's, a map of numeric parameters, positions, stat ranges and an optional player id, all
 * stored with protobuf-net tags. The Positions property merges two serialized fields so that an
 * absent or legacy value reads as every position. Fluent SetPar calls fill Pars, and
 * GetDescriptionInlines and GetDetailsInlines turn the state into formatted WPF runs for display.
 * Before Overlaps compares two conditions that both have parameters, PrepareToOverlapCheking must
 * have run on both so that OverlapHelper holds the parsed parameters. The comparison is one-sided:
 * this instance's constraints are tested against the other's.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common;
using ProtoBuf;
using System.Windows.Documents;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Poker;
using ZenreVex.Properties;

namespace ZenreVex.Model {
    using PopupHudEditor = ZenreVex.Properties.PopupHudEditor;

    [ProtoContract]
    public partial class ActionInFilter {
        /// <summary>
        /// Protobuf tags 1 to 8 below identify each field in stored data, so a tag number must not
        /// be changed or reused for a different field.
        /// </summary>
        [ProtoMember(1)]
        public ActionTypes Type;

        /// <summary>
        /// Parameter values keyed by kind. Flag parameters hold 1 or 0, as written by the bool
        /// SetPar overload. An empty map means no parameter constraint, and Overlaps then treats
        /// this side as matching anything.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<ActionParameters, double> Pars;

        /// <summary>
        /// True for the player's own action and false for a villain's. Titles, fonts, ToString and
        /// Overlaps all branch on it.
        /// </summary>
        [ProtoMember(3)]
        public bool IsPlayersAction;

        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is None. Read it only
        /// through Positions, which treats None, and the ten-position set without Straddle, as all
        /// eleven positions.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public Positions PositionsDeprecated;

        /// <summary>
        /// Overlaps returns false as soon as this list is non-empty on the instance being tested.
        /// </summary>
        [ProtoMember(5)]
        public List<FilterStatRange> StatRanges;

        /// <summary>
        /// This class reads it only in GetDetailsInlines, where it adds a footnote when StatRanges
        /// is non-empty.
        /// </summary>
        [ProtoMember(6)]
        public bool IsStatRangesAppliedToLeftVillains;

        /// <summary>
        /// Zero means no specific player: IsDefault, GetDetailsInlines and Overlaps all treat zero
        /// as unset.
        /// </summary>
        [ProtoMember(7)]
        public int PlayerId;

        /// <summary>
        /// Null stands for all eleven positions; the Positions setter stores null in that case
        /// instead of the full set.
        /// </summary>
        [ProtoMember(8)]
        public Positions? PositionsUpdated;

        /// <summary>
        /// Not serialized; it combines PositionsUpdated and PositionsDeprecated into one effective
        /// selection.
        /// </summary>
        [ProtoIgnore]
        public Positions Positions {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // A value stored through the setter takes priority over the legacy field.
                if (PositionsUpdated.HasValue) return PositionsUpdated.GetValueOrDefault();
                // Example: a legacy value of UTG through BB without Straddle, or None, reads as
                // that set plus Straddle. Any other legacy value is returned unchanged.
                if (PositionsDeprecated == (Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) || PositionsDeprecated == Positions.None)
                    return Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;

                return PositionsDeprecated;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                // Clearing the legacy field to None makes later reads depend only on
                // PositionsUpdated; when that is null, the getter sees None and returns all
                // positions. Example: setting BTN | SB stores that value, while setting all eleven
                // stores null and still reads back as all eleven.
                PositionsDeprecated = Positions.None;
                PositionsUpdated = value == (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB) ? null : value;
            }
        }

        /// <summary>
        /// Parsed form of Pars built by PrepareToOverlapCheking. It is not serialized and not
        /// refreshed by SetPar or RemovePar, so later parameter changes are invisible to Overlaps
        /// until PrepareToOverlapCheking runs again.
        /// </summary>
        private ActionParametersHelper _overlapHelper;

        /// <summary>
        /// Starts with every position selected, no stat ranges and an empty parameter map. A
        /// non-null pars dictionary is stored as given rather than copied, so later SetPar and
        /// RemovePar calls also change the caller's dictionary.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionInFilter(ActionTypes type, bool isPlayersAction, Dictionary<ActionParameters, double> pars = null) {
            Pars = new Dictionary<ActionParameters, double>();
            PositionsDeprecated = Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
            StatRanges = new List<FilterStatRange>();
            Type = type;
            IsPlayersAction = isPlayersAction;
            if (pars != null)
                Pars = pars;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ActionInFilterBuilder Build() {
            return new ActionInFilterBuilder();
        }

        /// <summary>
        /// Mirror of IsPlayersAction: setting one always sets the other to its opposite.
        /// </summary>
        public bool IsVillainsAction {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return !IsPlayersAction; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { IsPlayersAction = !value; }
        }

        public bool IsRaise {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Type == ActionTypes.Raise; }
        }

        /// <summary>
        /// True when any of the three fish or regular parameters is present as a key, whatever its
        /// stored value, so a flag stored as 0 still counts.
        /// </summary>
        public bool ContainsFishRegPars {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return Pars.ContainsKey(ActionParameters.IsFish) ||
                       Pars.ContainsKey(ActionParameters.IsReg) ||
                       Pars.ContainsKey(ActionParameters.IsFishOrAtLeast2RegsLeft);
            }
        }

        /// <summary>
        /// Example: a player raise yields "Player " followed by the long abbreviation that
        /// ToLongAbbrWithS returns for Raise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetTitle() {
            return (IsPlayersAction ? "Player " : "Villain ") + Type.ToLongAbbrWithS();
        }

        /// <summary>
        /// True only when the condition adds nothing beyond its type and owner: no parameters, no
        /// stat ranges, no explicit positions and no player id. Only PositionsUpdated is checked,
        /// so a narrower legacy PositionsDeprecated does not make this false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDefault() {
            return Pars.Count == 0 && StatRanges.Count == 0 && !PositionsUpdated.HasValue && PlayerId == 0;
        }

        /// <summary>
        /// Yields the title run first, in the player or villain font, then each detail run with the
        /// configured indent prepended to its text. The iterator is lazy, so the configuration is
        /// read only when enumeration starts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Inline> GetDescriptionInlines() {
            ConfigFilterDescription description = ConfigFilterDescription.I;
            yield return new Run(this.GetTitle()).WithFontOptions(IsPlayersAction ? description.PlayersActionFont : description.VillainsActionFont);

            foreach (Run run in GetDetailsInlines()) {
                run.Text = description.Indent + run.Text;
                yield return run;
            }
        }

        /// <summary>
        /// Yields one run per detail line in a fixed order: positions, player id, parameters, stat
        /// ranges, then the footnote. Lines for unset values are skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Run> GetDetailsInlines() {
            ConfigFilterDescription description = ConfigFilterDescription.I;

            // Shown only when the effective selection is narrower than all eleven positions.
            if (Positions != (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB))
                yield return new Run(Properties.Poker.Position + ": " + Positions.ToStringRepresentation()).WithFontOptions(description.DetailsFont);

            if (PlayerId != 0)
                yield return new Run("Player Id = " + PlayerId).WithFontOptions(description.DetailsFont);

            // AutoDescriptionHelper supplies the parameter lines; it receives the whole map plus a
            // formatter for each single parameter.
            foreach (Run run in AutoDescriptionHelper.GetDescription(Pars, x => AutoDescriptionHelper.GetDescription(x)))
                yield return run;

            foreach (FilterStatRange statRange in StatRanges) {
                // Stat ranges whose FilterId is not a valid Filter id are left out of the
                // description.
                if (!statRange.FilterId.IsValidEntityId<Filter>()) continue;
                yield return new Run(statRange.GetDescription()).WithFontOptions(description.DetailsFont);
            }

            // The footnote depends only on the list being non-empty, not on how many ranges passed
            // the id check above.
            if (StatRanges.Count > 0 && IsStatRangesAppliedToLeftVillains)
                yield return new Run("*" + PopupHudEditor.StatRangesAppliedToLeftVillains).WithFontOptions(description.FootnoteFont);
        }

        /// <summary>
        /// Stores both ends of the big-blind amount range. Example: SetBetSizing(2.5, 4) sets
        /// AmountInBBLeft to 2.5 and AmountInBBRight to 4 and returns this for chaining.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionInFilter SetBetSizing(double left, double right) {
            return SetPar(ActionParameters.AmountInBBLeft, left).SetPar(ActionParameters.AmountInBBRight, right);
        }

        /// <summary>
        /// Adds the parameter or overwrites it, so setting the same parameter twice keeps the last
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionInFilter SetPar(ActionParameters par, double value) {
            Pars.AddOrSet(par, value);
            return this;
        }

        /// <summary>
        /// True is stored as 1 and false as 0, so a false flag is still a present key.
        /// ContainsFishRegPars and IsDefault both count it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionInFilter SetPar(ActionParameters par, bool value = true) {
            Pars.AddOrSet(par, value ? 1 : 0);
            return this;
        }

        /// <summary>
        /// Does nothing when the parameter is absent. It returns void, so it ends a chain.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemovePar(ActionParameters par) {
            Pars.RemoveIfExists(par);
        }

        /// <summary>
        /// Rebuilds the helper from the current Pars each time it is called. It must run on both
        /// sides before Overlaps compares two conditions that both have parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActionInFilter PrepareToOverlapCheking() {
            OverlapHelper = new ActionParametersHelper(Pars).Build();
            return this;
        }

        /// <summary>
        /// Set only by PrepareToOverlapCheking and null until then.
        /// </summary>
        public ActionParametersHelper OverlapHelper {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _overlapHelper; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { _overlapHelper = value; }
        }

        /// <summary>
        /// Uses this instance as the reference. Type, owner, positions and player id must agree,
        /// and every parameter constraint set here must be matched or overlapped by other;
        /// constraints set only on other are ignored. Results can differ by direction: if only a
        /// has parameters, b.Overlaps(a) is true through the empty-Pars shortcut, while
        /// a.Overlaps(b) is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Overlaps(ActionInFilter other) {
            if (this.Type != other.Type) return false;
            if (this.IsPlayersAction != other.IsPlayersAction) return false;
            if (!this.Positions.Overlaps(other.Positions)) return false;
            // A zero PlayerId here matches any player. A non-zero id must equal other's, so it
            // fails against other's zero.
            if (this.PlayerId != 0 && this.PlayerId != other.PlayerId) return false;

            // Any stat range on this side ends the test as no overlap, before parameters are
            // examined.
            if (this.StatRanges.Count > 0) return false;
            // With no parameters here, nothing is constrained and the helpers are never read. With
            // parameters here but none on other, the result is false.
            if (Pars.Count == 0) return true;
            if (other.Pars.Count == 0) return false;
            // From here both sides have parameters, so both OverlapHelper values must already be
            // built or these reads throw. Fish or regular parameters must be present on both sides
            // or on neither.
            if (OverlapHelper.ContainsRegFishPars != other.OverlapHelper.ContainsRegFishPars) return false;

            // Pattern for every nullable flag: a flag unset here is skipped, and a flag set here
            // requires an equal value on other. An unset value on other counts as different,
            // because null is not equal to true or false.
            if (OverlapHelper.IsFirstNonFoldActionOnStreet.HasValue && (OverlapHelper.IsFirstNonFoldActionOnStreet != other.OverlapHelper.IsFirstNonFoldActionOnStreet))
                return false;
            if (OverlapHelper.IsLastNonFoldActionOnStreet.HasValue && (OverlapHelper.IsLastNonFoldActionOnStreet != other.OverlapHelper.IsLastNonFoldActionOnStreet))
                return false;
            if (OverlapHelper.IsInPositionToEveryone.HasValue && (OverlapHelper.IsInPositionToEveryone != other.OverlapHelper.IsInPositionToEveryone))
                return false;
            if (OverlapHelper.IsFirstPlayersActionOnStreet.HasValue && (OverlapHelper.IsFirstPlayersActionOnStreet != other.OverlapHelper.IsFirstPlayersActionOnStreet))
                return false;
            if (OverlapHelper.IsLastPlayersActionOnStreet.HasValue && (OverlapHelper.IsLastPlayersActionOnStreet != other.OverlapHelper.IsLastPlayersActionOnStreet))
                return false;
            if (OverlapHelper.IsHeroByNickname.HasValue && (other.OverlapHelper.IsHeroByNickname != OverlapHelper.IsHeroByNickname)) return false;

            if (OverlapHelper.OnlyAllin.HasValue && (OverlapHelper.OnlyAllin != other.OverlapHelper.OnlyAllin)) return false;
            if (OverlapHelper.ExcludeAllin.HasValue && (OverlapHelper.ExcludeAllin != other.OverlapHelper.ExcludeAllin)) return false;

            if (OverlapHelper.IsReg.HasValue && (OverlapHelper.IsReg != other.OverlapHelper.IsReg))
                return false;
            if (OverlapHelper.IsFish.HasValue && (OverlapHelper.IsFish != other.OverlapHelper.IsFish))
                return false;
            if (OverlapHelper.IsFishOrAtLeast2RegsLeft.HasValue && (OverlapHelper.IsFishOrAtLeast2RegsLeft != other.OverlapHelper.IsFishOrAtLeast2RegsLeft))
                return false;
            if (OverlapHelper.IsRaisePossible.HasValue && (OverlapHelper.IsRaisePossible != other.OverlapHelper.IsRaisePossible)) return false;
            if (OverlapHelper.IsHeroLeftInHand.HasValue && (other.OverlapHelper.IsHeroLeftInHand != OverlapHelper.IsHeroLeftInHand)) return false;
            if (OverlapHelper.IsNotHeroByNickname.HasValue && (other.OverlapHelper.IsNotHeroByNickname != OverlapHelper.IsNotHeroByNickname)) return false;

            if (OverlapHelper.IsCallAllinPossible.HasValue && (OverlapHelper.IsCallAllinPossible != other.OverlapHelper.IsCallAllinPossible)) return false;
            if (OverlapHelper.IsCallNotAllinPossible.HasValue && (OverlapHelper.IsCallNotAllinPossible != other.OverlapHelper.IsCallNotAllinPossible)) return false;
            if (OverlapHelper.IsRaiseNotAllinPossible.HasValue && (OverlapHelper.IsRaiseNotAllinPossible != other.OverlapHelper.IsRaiseNotAllinPossible)) return false;

            if (OverlapHelper.IsOutOfPositionToEveryone.HasValue && (OverlapHelper.IsOutOfPositionToEveryone != other.OverlapHelper.IsOutOfPositionToEveryone))
                return false;
            if (OverlapHelper.IsFirstRaiseOnStreet.HasValue && (OverlapHelper.IsFirstRaiseOnStreet != other.OverlapHelper.IsFirstRaiseOnStreet))
                return false;
            if (OverlapHelper.IsInPositionPostflopToAllVpiped.HasValue && (OverlapHelper.IsInPositionPostflopToAllVpiped != other.OverlapHelper.IsInPositionPostflopToAllVpiped))
                return false;
            if (OverlapHelper.IsOutOfPositionPostflopToAllVpiped.HasValue && (OverlapHelper.IsOutOfPositionPostflopToAllVpiped != other.OverlapHelper.IsOutOfPositionPostflopToAllVpiped))
                return false;
            if (OverlapHelper.IsFirstRaiseOnStreetPossible.HasValue && (OverlapHelper.IsFirstRaiseOnStreetPossible != other.OverlapHelper.IsFirstRaiseOnStreetPossible))
                return false;

            // The posted and not-posted straddle flags are separate parameters, each compared on
            // its own.
            if (OverlapHelper.PostedStraddle.HasValue && (OverlapHelper.PostedStraddle != other.OverlapHelper.PostedStraddle)) return false;
            if (OverlapHelper.NotPostedStraddle.HasValue && (OverlapHelper.NotPostedStraddle != other.OverlapHelper.NotPostedStraddle))
                return false;

            // The limp, not-limp and limp-opportunity flags are likewise independent; setting one
            // here does not imply anything about the others.
            if (OverlapHelper.IsLimp.HasValue && (OverlapHelper.IsLimp != other.OverlapHelper.IsLimp)) return false;
            if (OverlapHelper.IsNotLimp.HasValue && (OverlapHelper.IsNotLimp != other.OverlapHelper.IsNotLimp)) return false;
            if (OverlapHelper.HadLimpOpp.HasValue && (OverlapHelper.HadLimpOpp != other.OverlapHelper.HadLimpOpp)) return false;

            // Pattern for every range: a range set here needs a range on other that overlaps it,
            // and a missing range on other fails the test. Ranges unset here are skipped.
            if (OverlapHelper.AmountInBBRange != null && (other.OverlapHelper.AmountInBBRange == null || !OverlapHelper.AmountInBBRange.Overlaps(other.OverlapHelper.AmountInBBRange))) return false;

            if (OverlapHelper.AmountToPotRange != null) {
                if (other.OverlapHelper.AmountToPotRange == null) return false;
                if (!OverlapHelper.AmountToPotRange.Overlaps(other.OverlapHelper.AmountToPotRange)) return false;
            }

            if (OverlapHelper.AmountToInitialPotRange != null && (other.OverlapHelper.AmountToInitialPotRange == null || !OverlapHelper.AmountToInitialPotRange.Overlaps(other.OverlapHelper.AmountToInitialPotRange))) return false;
            if (OverlapHelper.AmountInMRange != null && (other.OverlapHelper.AmountInMRange == null || !OverlapHelper.AmountInMRange.Overlaps(other.OverlapHelper.AmountInMRange))) return false;

            if (OverlapHelper.AmountToPrevActionRange != null) {
                if (other.OverlapHelper.AmountToPrevActionRange == null) return false;
                if (!OverlapHelper.AmountToPrevActionRange.Overlaps(other.OverlapHelper.AmountToPrevActionRange)) return false;
            }

            if (OverlapHelper.PotBeforeActionRange != null && (other.OverlapHelper.PotBeforeActionRange == null || !OverlapHelper.PotBeforeActionRange.Overlaps(other.OverlapHelper.PotBeforeActionRange))) return false;
            if (OverlapHelper.StacksizeToInitPotRange != null && (other.OverlapHelper.StacksizeToInitPotRange == null || !OverlapHelper.StacksizeToInitPotRange.Overlaps(other.OverlapHelper.StacksizeToInitPotRange))) return false;

            if (OverlapHelper.StacksizeInBBRange != null && (other.OverlapHelper.StacksizeInBBRange == null || !OverlapHelper.StacksizeInBBRange.Overlaps(other.OverlapHelper.StacksizeInBBRange))) return false;
            if (OverlapHelper.StacksizeInMRange != null && (other.OverlapHelper.StacksizeInMRange == null || !OverlapHelper.StacksizeInMRange.Overlaps(other.OverlapHelper.StacksizeInMRange))) return false;
            if (OverlapHelper.EffStacksizeInBBRange != null && (other.OverlapHelper.EffStacksizeInBBRange == null || !OverlapHelper.EffStacksizeInBBRange.Overlaps(other.OverlapHelper.EffStacksizeInBBRange))) return false;
            if (OverlapHelper.EffStacksizeInMRange != null && (other.OverlapHelper.EffStacksizeInMRange == null || !OverlapHelper.EffStacksizeInMRange.Overlaps(other.OverlapHelper.EffStacksizeInMRange))) return false;

            if (OverlapHelper.EffStacksizeToInitPotRange != null && (other.OverlapHelper.EffStacksizeToInitPotRange == null || !OverlapHelper.EffStacksizeToInitPotRange.Overlaps(other.OverlapHelper.EffStacksizeToInitPotRange))) return false;
            if (OverlapHelper.EffStacksizeToPrevActionRange != null && (other.OverlapHelper.EffStacksizeToPrevActionRange == null || !OverlapHelper.EffStacksizeToPrevActionRange.Overlaps(other.OverlapHelper.EffStacksizeToPrevActionRange))) return false;
            if (OverlapHelper.EffStacksizeToPotRange != null && (other.OverlapHelper.EffStacksizeToPotRange == null || !OverlapHelper.EffStacksizeToPotRange.Overlaps(other.OverlapHelper.EffStacksizeToPotRange))) return false;

            if (OverlapHelper.EffStacksizeAmongVpipedInBBRange != null && (other.OverlapHelper.EffStacksizeAmongVpipedInBBRange == null || !OverlapHelper.EffStacksizeAmongVpipedInBBRange.Overlaps(other.OverlapHelper.EffStacksizeAmongVpipedInBBRange))) return false;
            if (OverlapHelper.EffStacksizeAmongVpipedInMRange != null && (other.OverlapHelper.EffStacksizeAmongVpipedInMRange == null || !OverlapHelper.EffStacksizeAmongVpipedInMRange.Overlaps(other.OverlapHelper.EffStacksizeAmongVpipedInMRange))) return false;

            if (OverlapHelper.PossibleCallRangeInBBRange != null && (other.OverlapHelper.PossibleCallRangeInBBRange == null || !OverlapHelper.PossibleCallRangeInBBRange.Overlaps(other.OverlapHelper.PossibleCallRangeInBBRange))) return false;
            if (OverlapHelper.PossibleRaiseRangeInBBRange != null && (other.OverlapHelper.PossibleRaiseRangeInBBRange == null || !OverlapHelper.PossibleRaiseRangeInBBRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeInBBRange))) return false;
            if (OverlapHelper.PossibleBetAmountInBBRange != null && (other.OverlapHelper.PossibleBetAmountInBBRange == null || !OverlapHelper.PossibleBetAmountInBBRange.Overlaps(other.OverlapHelper.PossibleBetAmountInBBRange))) return false;
            if (OverlapHelper.PossibleCallRangeInMRange != null && (other.OverlapHelper.PossibleCallRangeInMRange == null || !OverlapHelper.PossibleCallRangeInMRange.Overlaps(other.OverlapHelper.PossibleCallRangeInMRange))) return false;
            if (OverlapHelper.PossibleRaiseRangeInMRange != null && (other.OverlapHelper.PossibleRaiseRangeInMRange == null || !OverlapHelper.PossibleRaiseRangeInMRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeInMRange))) return false;
            if (OverlapHelper.PossibleBetAmountInMRange != null && (other.OverlapHelper.PossibleBetAmountInMRange == null || !OverlapHelper.PossibleBetAmountInMRange.Overlaps(other.OverlapHelper.PossibleBetAmountInMRange))) return false;

            if (OverlapHelper.PossibleCallRangeToPotRange != null) {
                if (other.OverlapHelper.PossibleCallRangeToPotRange == null) return false;
                if (!OverlapHelper.PossibleCallRangeToPotRange.Overlaps(other.OverlapHelper.PossibleCallRangeToPotRange)) return false;
            }

            if (OverlapHelper.PossibleRaiseRangeToPotRange != null && (other.OverlapHelper.PossibleRaiseRangeToPotRange == null || !OverlapHelper.PossibleRaiseRangeToPotRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToPotRange))) return false;
            if (OverlapHelper.PossibleBetAmountToPotRange != null && (other.OverlapHelper.PossibleBetAmountToPotRange == null || !OverlapHelper.PossibleBetAmountToPotRange.Overlaps(other.OverlapHelper.PossibleBetAmountToPotRange))) return false;

            if (OverlapHelper.PossibleCallRangeToInitialPotRange != null && (other.OverlapHelper.PossibleCallRangeToInitialPotRange == null || !OverlapHelper.PossibleCallRangeToInitialPotRange.Overlaps(other.OverlapHelper.PossibleCallRangeToInitialPotRange))) return false;
            if (OverlapHelper.RangePossibleRaiseRangeToInitialPot != null && (other.OverlapHelper.RangePossibleRaiseRangeToInitialPot == null || !OverlapHelper.RangePossibleRaiseRangeToInitialPot.Overlaps(other.OverlapHelper.RangePossibleRaiseRangeToInitialPot))) return false;
            if (OverlapHelper.PossibleBetAmountToInitialPotRange != null && (other.OverlapHelper.PossibleBetAmountToInitialPotRange == null || !OverlapHelper.PossibleBetAmountToInitialPotRange.Overlaps(other.OverlapHelper.PossibleBetAmountToInitialPotRange))) return false;

            if (OverlapHelper.PossibleCallRangeToPrevActionRange != null && (other.OverlapHelper.PossibleCallRangeToPrevActionRange == null || !OverlapHelper.PossibleCallRangeToPrevActionRange.Overlaps(other.OverlapHelper.PossibleCallRangeToPrevActionRange))) return false;
            if (OverlapHelper.PossibleRaiseRangeToPrevActionRange != null && (other.OverlapHelper.PossibleRaiseRangeToPrevActionRange == null || !OverlapHelper.PossibleRaiseRangeToPrevActionRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToPrevActionRange))) return false;
            if (OverlapHelper.PossibleBetAmountToPrevActionRange != null && (other.OverlapHelper.PossibleBetAmountToPrevActionRange == null || !OverlapHelper.PossibleBetAmountToPrevActionRange.Overlaps(other.OverlapHelper.PossibleBetAmountToPrevActionRange))) return false;
            if (OverlapHelper.BetSizeToEffStackRange != null && (other.OverlapHelper.BetSizeToEffStackRange == null || !OverlapHelper.BetSizeToEffStackRange.Overlaps(other.OverlapHelper.BetSizeToEffStackRange))) return false;
            if (OverlapHelper.PossibleCallRangeToEffStacksizeRange != null && (other.OverlapHelper.PossibleCallRangeToEffStacksizeRange == null || !OverlapHelper.PossibleCallRangeToEffStacksizeRange.Overlaps(other.OverlapHelper.PossibleCallRangeToEffStacksizeRange))) return false;
            if (OverlapHelper.PossibleRaiseRangeToEffStacksizeRange != null) {
                if (other.OverlapHelper.PossibleRaiseRangeToEffStacksizeRange == null) return false;
                if (!(OverlapHelper.PossibleRaiseRangeToEffStacksizeRange.Overlaps(other.OverlapHelper.PossibleRaiseRangeToEffStacksizeRange))) return false;
            }

            // This is the last constraint; passing every check above means the conditions overlap.
            if (OverlapHelper.PlayersLeftInHandRange != null) {
                if (other.OverlapHelper.PlayersLeftInHandRange == null) return false;
                if (!OverlapHelper.PlayersLeftInHandRange.Overlaps(other.OverlapHelper.PlayersLeftInHandRange)) return false;
            }

            return true;
        }

        /// <summary>
        /// Example: a player raise with two parameters gives "Player Raise (2)". With no
        /// parameters, the count part is null and interpolates as empty, which leaves a trailing
        /// space.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            return $"{(IsPlayersAction ? "Player" : "Villain")} {Type} {(Pars.Count > 0 ? "(" + Pars.Count + ")" : null)}";
        }
    }
}
