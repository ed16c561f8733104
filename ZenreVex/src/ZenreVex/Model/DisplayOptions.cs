/*
 * Holds the filter settings that decide when a HUD popup is shown for a player, and serializes
 * them with protobuf-net. Fields tagged Initial describe conditions known at hand start, fields
 * tagged Dynamic describe conditions that can change as the hand is played, and DescriptionIgnore
 * keeps a field out of the generated text. The static Default instance is the baseline for
 * IsDefault and for deciding which fields are listed in a description. ReplaceOptions merges
 * another instance into this one and clears conflicting flags. GetDescriptionInlines and
 * GetDescriptionView build the human-readable summary by reflecting over the tagged fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model.Interfaces;
using ZenreVex.Poker;
using ZenreVex.Properties;
using KellermanSoftware.CompareNetObjects;
using ProtoBuf;
using DynamicAttribute = ZenreVex.Common.DynamicAttribute;

namespace ZenreVex.Model
{
    using PopupHudEditor = ZenreVex.Properties.PopupHudEditor;

    [ProtoContract]
    public partial class DisplayOptions: IHasDisplayFilters, IHasFiltersToImport
    {
        /// <summary>
        /// ProtoMember numbers identify each field in stored data, so changing or reusing a number
        /// breaks reading options saved earlier; the Initial marker puts the field in the first
        /// description section.
        /// </summary>
        [ProtoMember(1), Initial]
        public Range InitialPlayersRange;
        [ProtoMember(2), Initial]
        public Range BBRange;
        [ProtoMember(3), Initial]
        public Range InitialStacksizeInMRange;
        [ProtoMember(4), Initial]
        public Range EffInitialStacksizeInMRange;
        [ProtoMember(5), Initial]
        public Range InitialStacksizeInBBRange;
        [ProtoMember(6), Initial]
        public Range EffInitialStacksizeInBBRange;
        [ProtoMember(7), Initial]
        public Range HandsRange;

        /// <summary>
        /// Positions is combined with bitwise OR, so one value can hold several seats; IsRequired
        /// makes protobuf-net write the value even when it equals the type default, so None is not
        /// skipped on the wire.
        /// </summary>
        [ProtoMember(10, IsRequired = true), Initial]
        public Positions Position;
        [ProtoMember(11, IsRequired = true), Initial]
        public Positions HerosPosition;
        [ProtoMember(12), Initial]
        public bool IsInPositionToHero;
        [ProtoMember(13), Initial]
        public bool IsOutOfPositionToHero;

        [ProtoMember(14), Initial]
        public bool IsReg;
        [ProtoMember(15), Initial]
        public bool IsFish;

        /// <summary>
        /// The four street flags are excluded from per-field description lines because
        /// GetStreetsOptionsDecstiption renders them together as one line.
        /// </summary>
        [ProtoMember(17, IsRequired = true), Dynamic, DescriptionIgnore]
        public bool ShowOnPreflop;
        [ProtoMember(18, IsRequired = true), Dynamic, DescriptionIgnore]
        public bool ShowOnFlop;
        [ProtoMember(19, IsRequired = true), Dynamic, DescriptionIgnore]
        public bool ShowOnTurn;
        [ProtoMember(20, IsRequired = true), Dynamic, DescriptionIgnore]
        public bool ShowOnRiver;

        [ProtoMember(21), Initial]
        public Range HerosInitialStacksizeInBBRange;
        [ProtoMember(22), Initial]
        public Range HerosInitialStacksizeInMRange;
        
        [ProtoMember(23), Initial]
        public bool IsInPositionToHeroPreflop;
        [ProtoMember(24), Initial]
        public bool IsOutOfPositionToHeroPreflop;
        
        [ProtoMember(26), Dynamic]
        public Range PlayersLeftRange;

        [ProtoMember(27), Initial]
        public bool IsZoom;
        [ProtoMember(28), Initial]
        public bool IsPacific;
        [ProtoMember(29), Initial]
        public Range Ante;
        [ProtoMember(30), Initial]
        public Range EffInitialStackVsHeroInBB;
        [ProtoMember(31), Initial]
        public Range EffInitialStackVsHeroInM;
        [ProtoMember(32), Initial]
        public Range Chipsum;
        [ProtoMember(33), Initial]
        public bool IsNotPacific;
        [ProtoMember(34), Dynamic]
        public bool HideWhenPlayerFolded;

        /// <summary>
        /// Selects whether at least one or all of the listed filters must match; it only changes
        /// the wording in the filter descriptions and is ignored by EqualsByReflection.
        /// </summary>
        [ProtoMember(35), DescriptionIgnore]
        public bool IsIncludingFiltersOR;
        [ProtoMember(36, IsRequired = true), DescriptionIgnore]
        public bool IsExcludingFiltersOR;

        [ProtoMember(38), Dynamic]
        public bool IsPlayerDidOpenRaise;
        [ProtoMember(39), Dynamic]
        public bool IsPlayerDid3bet;
        [ProtoMember(40), Dynamic]
        public bool IsPlayerDidCall3bet;
        [ProtoMember(41), Dynamic]
        public bool IsPlayerDidCallOpenRaise;
        [ProtoMember(42), Dynamic]
        public bool IsHuOnFlop;

        [ProtoMember(43), Initial]
        public bool IsIgnored;

        [ProtoMember(44), Dynamic]
        public Range EffStackOnFirstActionRange;
        [ProtoMember(45), Dynamic]
        public Range EffStackOnFirstActionAmongVpipedRange;

        /// <summary>
        /// Description-ignored flags that are not read anywhere in this class; they are only
        /// serialized.
        /// </summary>
        [ProtoMember(47, IsRequired = true), DescriptionIgnore]
        public bool IsEffStackOnFirstActionInBB;
        [ProtoMember(48, IsRequired = true), DescriptionIgnore]
        public bool IsEffStackOnFirstActionAmongVpipedInBB;

        [ProtoMember(49), Initial]
        public Range Opportunities;
        /// <summary>
        /// Zero means no filter is set here; GetFiltersToImport yields this id only when it is
        /// nonzero.
        /// </summary>
        [ProtoMember(50), Initial, DescriptionIgnore]
        public int OpportuniesFilterId;
        /// <summary>
        /// Both filter id lists are dereferenced without null checks in IsDefault,
        /// HasDynamicOpitons and the other hand checks, so they must be non-null before those are
        /// called.
        /// </summary>
        [ProtoMember(16), Dynamic]
        public List<int> FiltersToHit;
        [ProtoMember(25), Dynamic]
        public List<int> ExcludingFilters;

        [ProtoMember(52), Initial]
        public Range EffInitialStackAmongNextPlayersInBB;

        [ProtoMember(53), Initial]
        public Range EffInitialStackAmongNextPlayersInM;

        [ProtoMember(54), Initial, DescriptionIgnore]
        public bool IsOpportunityFilterIdSetManually;

        /// <summary>
        /// The room lists carry neither Initial nor Dynamic, so they never appear in the per-field
        /// strokes; RoomsDescription is the only text built from them.
        /// </summary>
        [ProtoMember(55)]
        public List<Rooms> IncludingRooms;
        [ProtoMember(56)]
        public List<Rooms> ExcludingRooms;

        [ProtoMember(57), Initial]
        public bool PlayerPostedStraddle;
        [ProtoMember(58), Initial]
        public bool HeroPostedStraddle;
        [ProtoMember(59), Initial]
        public bool HandHasStraddle;
        
        [ProtoMember(60), Initial]
        public bool PlayerNotPostedStraddle;
        [ProtoMember(61), Initial]
        public bool HeroNotPostedStraddle;
        [ProtoMember(62), Initial]
        public bool HandHasNotStraddle;

        /// <summary>
        /// Public, mutable and shared: IsDefault, IsDefaultField and the street checks all compare
        /// against it, so changing its fields changes what every instance counts as default.
        /// </summary>
        public static DisplayOptions Default = new DisplayOptions();

        /// <summary>
        /// Found by name through GetCustomDescriptions: GetFieldDescription picks up a property
        /// named after a field plus "Description" in place of the generic text, and this one prints
        /// NONE when no seat flag is set.
        /// </summary>
        public string PositionDescription => $"{PopupHudEditor.PlayerPosition}: {(Position == Positions.None ? "NONE" : Position.ToStringRepresentation())}";
        public string HerosPositionDescription => $"{PopupHudEditor.HerosPosition}: {(HerosPosition == Positions.None ? "NONE" : HerosPosition.ToStringRepresentation())}" ;
        public string IsIgnoredDescription => $"{PopupHudEditor.DoNotShow}";
        
        /// <summary>
        /// When the filter id is valid and set manually, the filter's name follows the label after
        /// a space; when it is valid but not manual, only a trailing space is added.
        /// </summary>
        public string OpportunitiesDescription => 
            Opportunities.GetDescription(Properties.Poker.Opportunities + 
            (OpportuniesFilterId.IsValidEntityId<Filter>() ? " " + (IsOpportunityFilterIdSetManually ? OpportuniesFilterId.GetFilter().Name : "") : ""), 2);


        /// <summary>
        /// The text starts with a line break and a heading that reads at least one or all depending
        /// on the OR flag, then places each resolved filter name on its own indented line.
        /// </summary>
        public string FiltersToHitDescription =>
            $"\n{PopupHudEditor.ShowWhenPlayerHits} {(IsIncludingFiltersOR ? Properties.Common.AtLeastOne : Properties.Common.All)} {PopupHudEditor.OfTheFollowingFilters}\n" +
            FiltersToHit.GetFilters().NotNull().AggregateToStr(x => ConfigFilterDescription.I.Indent + x.Name, "\n");
        public string ExcludingFiltersDescription =>
            $"\n{PopupHudEditor.DontShowWhenPlayerHits} {(IsExcludingFiltersOR ? Properties.Common.AtLeastOne : Properties.Common.All)} {PopupHudEditor.OfTheFollowingFilters}\n" +
            ExcludingFilters.GetFilters().NotNull().AggregateToStr(x => ConfigFilterDescription.I.Indent + x.Name, "\n");

        /// <summary>
        /// Lists the first three room names; for example, five included rooms give three names
        /// followed by "...". It returns null when neither list is populated or when a list holds
        /// as many entries as RoomsHelper.RoomsCount, and the included list takes precedence over
        /// the excluded one.
        /// </summary>
        public string RoomsDescription
        {
            get
            {
                if (IncludingRooms?.Count > 0 && IncludingRooms.Count != RoomsHelper.RoomsCount)
                    return $"{Properties.Poker.Rooms}: {IncludingRooms.Take(3).AggregateToStr(x => x.FullName(), ", ")}{(IncludingRooms.Count > 3 ? "..." : "")}";
                if (ExcludingRooms != null && ExcludingRooms.Count > 0 && ExcludingRooms.Count != RoomsHelper.RoomsCount)
                    return $"{Properties.Common.Not} {Properties.Poker.Rooms}: {ExcludingRooms.Take(3).AggregateToStr(x => x.FullName(), ", ")}{(ExcludingRooms.Count > 3 ? "..." : "")}";
                return null;
            }
        }

        /// <summary>
        /// Returns true only when every checked setting is neutral: both positions hold every
        /// listed seat, the filter lists are empty, the ranges are zero-to-infinity, flags are
        /// false and the room lists are null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsDefault()
        {
            // The exact eleven-seat combination is required; a value with any seat removed, or
            // with any other flag added, fails this check.
            if (Position != (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 |
                             Positions.CO | Positions.BTN | Positions.SB | Positions.BB))
                return false;
            if (HerosPosition != (Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 |
                             Positions.CO | Positions.BTN | Positions.SB | Positions.BB))
                return false;
            if (ExcludingFilters.Count != 0)
                return false;
            if (FiltersToHit.Count != 0)
                return false;
            if (!EffStackOnFirstActionRange.IsZeroToInf)
                return false;
            if (!EffStackOnFirstActionAmongVpipedRange.IsZeroToInf)
                return false;
            if (IsFish)
                return false;
            if (IsReg)
                return false;
            if (IsPlayerDidOpenRaise)
                return false;
            if (IsPlayerDidCallOpenRaise)
                return false;
            if (IsZoom)
                return false;
            if (HideWhenPlayerFolded)
                return false;
            if (HandHasStraddle || HeroPostedStraddle || PlayerPostedStraddle)
                return false;
            if (PlayerNotPostedStraddle || HeroNotPostedStraddle || HandHasNotStraddle)
                return false;
            if (ShowOnFlop != Default.ShowOnFlop)
                return false;
            if (ShowOnPreflop != Default.ShowOnPreflop)
                return false;
            if (ShowOnTurn != Default.ShowOnTurn)
                return false;
            if (ShowOnRiver != Default.ShowOnRiver)
                return false;
            if (!Ante.IsZeroToInf)
                return false;
            if (!BBRange.IsZeroToInf)
                return false;
            if (!Chipsum.IsZeroToInf)
                return false;
            if (!InitialStacksizeInBBRange.IsZeroToInf)
                return false;
            if (!InitialStacksizeInMRange.IsZeroToInf)
                return false;
            if (!EffInitialStacksizeInBBRange.IsZeroToInf)
                return false;
            if (!EffInitialStacksizeInMRange.IsZeroToInf)
                return false;
            if (!EffInitialStackVsHeroInBB.IsZeroToInf)
                return false;
            if (!EffInitialStackVsHeroInM.IsZeroToInf)
                return false;
            if (!EffInitialStackAmongNextPlayersInBB.IsZeroToInf)
                return false;
            if (!EffInitialStackAmongNextPlayersInM.IsZeroToInf)
                return false;
            if (!HandsRange.IsZeroToInf)
                return false;
            if (!HerosInitialStacksizeInBBRange.IsZeroToInf)
                return false;
            if (!HerosInitialStacksizeInMRange.IsZeroToInf)
                return false;
            // These two ranges are compared with Default rather than IsZeroToInf, so their neutral
            // value is whatever Default holds.
            if (!Equals(InitialPlayersRange, Default.InitialPlayersRange))
                return false;
            if (!Opportunities.IsZeroToInf)
                return false;
            if (IsHuOnFlop)
                return false;
            if (IsIgnored)
                return false;
            if (IsInPositionToHero)
                return false;
            if (IsInPositionToHeroPreflop)
                return false;
            if (IsNotPacific)
                return false;
            if (IsOutOfPositionToHero)
                return false;
            if (IsOutOfPositionToHeroPreflop)
                return false;
            if (IsPacific)
                return false;
            if (IsPlayerDid3bet)
                return false;
            if (IsPlayerDidCall3bet)
                return false;
            if (!Equals(PlayersLeftRange, Default.PlayersLeftRange))
                return false;
            // The room lists must be null, not just empty; an empty list still makes the options
            // non-default.
            if (IncludingRooms != null)
                return false;
            if (ExcludingRooms != null)
                return false;

            return true;
        }

        /// <summary>
        /// Merges options into this instance and returns this for chaining. It copies the
        /// non-default values first, then resets the opposite member of each mutually exclusive
        /// group, so the incoming choice wins over what this instance had.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DisplayOptions ReplaceOptions(DisplayOptions options)
        {
            // This must run before the resets below; for example, if options has IsFish set and
            // this instance has IsReg set, IsReg ends up false whatever the copy step did to it.
            options.CopyNonDefaultValuesTo(this);

            if (options.IsFish)
                IsReg = false;
            if (options.IsReg)
                IsFish = false;

            if (options.IsInPositionToHero)
                IsOutOfPositionToHero = false;
            if (options.IsOutOfPositionToHero)
                IsInPositionToHero = false;
            if (options.IsPacific)
                IsNotPacific = false;
            if (options.IsNotPacific)
                IsPacific = false;
            if (options.IsInPositionToHeroPreflop)
                IsOutOfPositionToHeroPreflop = false;
            if (options.IsOutOfPositionToHeroPreflop)
                IsInPositionToHeroPreflop = false;

            // The four action flags form one group: setting any one of them in options clears the
            // other three here.
            if (options.IsPlayerDid3bet)
            {
                IsPlayerDidCall3bet = false;
                IsPlayerDidCallOpenRaise = false;
                IsPlayerDidOpenRaise = false;
            }

            if (options.IsPlayerDidCall3bet)
            {
                IsPlayerDid3bet = false;
                IsPlayerDidCallOpenRaise = false;
                IsPlayerDidOpenRaise = false;
            }

            if (options.IsPlayerDidCallOpenRaise)
            {
                IsPlayerDid3bet = false;
                IsPlayerDidOpenRaise = false;
                IsPlayerDidCall3bet = false;
            }

            if (options.IsPlayerDidOpenRaise)
            {
                IsPlayerDid3bet = false;
                IsPlayerDidCall3bet = false;
                IsPlayerDidCallOpenRaise = false;
            }

            // ToList gives this instance its own list, so later edits to options' room lists do
            // not reach this one; a null or empty list in options leaves the current rooms
            // unchanged.
            if (options.IncludingRooms != null && options.IncludingRooms.Count > 0)
                IncludingRooms = options.IncludingRooms.ToList();

            if (options.ExcludingRooms != null && options.ExcludingRooms.Count > 0)
                ExcludingRooms = options.ExcludingRooms.ToList();

            // Each straddle condition and its negation are exclusive, so setting one side in
            // options clears the other side here.
            if (options.HandHasStraddle)
                HandHasNotStraddle = false;
            if (options.PlayerPostedStraddle)
                PlayerNotPostedStraddle = false;
            if (options.HeroPostedStraddle)
                HeroNotPostedStraddle = false;

            if (options.HandHasNotStraddle)
                HandHasStraddle = false;
            if (options.PlayerNotPostedStraddle)
                PlayerPostedStraddle = false;
            if (options.HeroNotPostedStraddle)
                HeroPostedStraddle = false;

            return this;
        }

        /// <summary>
        /// Any street outside the four handled here yields false, so no popup is shown for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ToShowOnStreet(Streets street)
        {
            switch (street)
            {
                case Streets.Preflop: return ShowOnPreflop;
                case Streets.Flop: return ShowOnFlop;
                case Streets.Turn: return ShowOnTurn;
                case Streets.River: return ShowOnRiver;
                default: return false;
            }
        }

        /// <summary>
        /// Returns false only when the popup is shown preflop, no filters or action flags are set,
        /// IsHuOnFlop is off, both first-action stack ranges are zero-to-infinity and
        /// PlayersLeftRange is 2 to 10; otherwise the result can change after the hand starts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanMissOnStartButHitOnAction()
        {
            if (!ShowOnPreflop)
                return true;
            if (FiltersToHit.Count > 0 || IsPlayerDid3bet || IsPlayerDidCall3bet || IsPlayerDidCallOpenRaise || IsPlayerDidOpenRaise)
                return true;
            if (IsHuOnFlop)
                return true;

            // With both stack ranges neutral, the players-left range decides: any range other than
            // 2 to 10 can change as players leave the hand.
            if (EffStackOnFirstActionRange.IsZeroToInf && EffStackOnFirstActionAmongVpipedRange.IsZeroToInf)
                return !PlayersLeftRange.IsFrom2To10;
            return true;
        }

        /// <summary>
        /// True when any Dynamic-style condition differs from its neutral state: a filter list, an
        /// action flag, IsHuOnFlop, HideWhenPlayerFolded, a hidden street, or a players-left or
        /// first-action stack range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasDynamicOpitons()
        {
            if (FiltersToHit.Count > 0 || ExcludingFilters.Count > 0)
                return true;
            if (IsPlayerDid3bet || IsPlayerDidCall3bet || IsPlayerDidCallOpenRaise || IsPlayerDidOpenRaise || IsHuOnFlop || HideWhenPlayerFolded)
                return true;
            if (!ShowOnPreflop || !ShowOnFlop || !ShowOnTurn || !ShowOnRiver)
                return true;
            if (!PlayersLeftRange.IsFrom2To10 || !EffStackOnFirstActionRange.IsZeroToInf)
                return true;
            return !EffStackOnFirstActionAmongVpipedRange.IsZeroToInf;
        }

        /// <summary>
        /// True only when shown preflop with no hit filters, action flags or IsHuOnFlop, and the
        /// VPIP stack range neutral; unlike CanMissOnStartButHitOnAction it does not look at
        /// EffStackOnFirstActionRange or PlayersLeftRange.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanHitOnHandStart()
        {
            if (!ShowOnPreflop)
                return false;
            if (FiltersToHit.Count != 0 || IsPlayerDid3bet || IsPlayerDidCall3bet)
                return false;
            if (IsPlayerDidCallOpenRaise || IsPlayerDidOpenRaise || IsHuOnFlop)
                return false;
            return EffStackOnFirstActionAmongVpipedRange.IsZeroToInf;
        }

        /// <summary>
        /// A deep member-by-member comparison through CompareNetObjects; static members such as
        /// Default are left out, and the two OR flags are ignored, so options differing only in
        /// them compare equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EqualsByReflection(DisplayOptions anotherOptions)
        {
            return new CompareLogic(new ComparisonConfig()
            {
                CompareStaticProperties = false,
                CompareStaticFields = false,
                MembersToIgnore = new List<string>
                {
                    nameof(IsIncludingFiltersOR),
                    nameof(IsExcludingFiltersOR)
                }
            }).Compare(this, anotherOptions).AreEqual;
        }

        /// <summary>
        /// True only when all four street flags are set.
        /// </summary>
        public bool ShowOnAllStreets
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (ShowOnPreflop)
                    if (ShowOnFlop)
                        if (ShowOnTurn)
                            if (ShowOnRiver)
                                return true;
                return false;
            }

        }

        /// <summary>
        /// Puts each description inline into one TextBlock, adding a LineBreak after every inline
        /// that is not already a break.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextBlock GetDescriptionView()
        {
            TextBlock tb = new TextBlock();
            GetDescriptionInlines().ForEach(x =>
            {
                tb.Inlines.Add(x);
                if (!(x is LineBreak))
                    tb.Inlines.Add(new LineBreak());
            });

            // Drops the final inline, which is the extra break; for example, runs A and B become
            // A, break, B, break, and then A, break, B.
            tb.Inlines.Remove(tb.Inlines.LastInline);

            return tb;
        }

        /// <summary>
        /// A lazy iterator, so the reflection work happens as the caller enumerates. It yields an
        /// INITIAL section and then a DYNAMIC section, each made of styled runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Inline> GetDescriptionInlines()
        {
            DisplayOptions c = this;
            List<PropertyInfo> customDescriptions = GetCustomDescriptions().ToList();
            ConfigFilterDescription cfd = ConfigFilterDescription.I;

            bool isHeader = false;

            // The header is emitted once, just before the first initial stroke, so an instance
            // with no non-default initial fields gets no INITIAL heading.
            foreach (var initialDescriptionStroke in c.GetInitialDescriptionStrokes(customDescriptions))
            {
                if (!isHeader)
                {
                    yield return new Run(Properties.Common.Initial.ToUpper()).WithFontOptions(cfd.Header1);
                    isHeader = true;
                }
                yield return new Run(initialDescriptionStroke).WithFontOptions(cfd.DisplayOptionsFont);
            }

            // The separating break appears only when the initial section was written.
            if (isHeader)
                yield return new LineBreak();

            // The dynamic section is skipped when every street is shown and no dynamic field
            // differs from Default; the strokes are computed again below, so the reflection runs
            // twice.
            if (c.ShowOnAllStreets && !c.GetDynamicDecriptionStrokes(customDescriptions).Any())
                yield break;

            yield return new Run(Properties.Common.Dynamic.ToUpper()).WithFontOptions(cfd.Header1);

            if (!c.ShowOnAllStreets)
                yield return new Run(c.GetStreetsOptionsDecstiption()).WithFontOptions(cfd.DisplayOptionsFont);

            foreach (var dynamicDecriptionStroke in c.GetDynamicDecriptionStrokes(customDescriptions))
            {
                yield return new Run(dynamicDecriptionStroke).WithFontOptions(cfd.DisplayOptionsFont);
            }
        }

        /// <summary>
        /// Returns null when all streets are shown. Otherwise it appends each shown street with a
        /// trailing comma and cuts the last character; for example, preflop and flop only give the
        /// ShowOn text followed by " Preflop, Flop".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetStreetsOptionsDecstiption()
        {
            if (ShowOnAllStreets)
                return null;

            string c = PopupHudEditor.ShowOn;
            if (ShowOnPreflop) c += " Preflop,";
            if (ShowOnFlop) c +=" Flop,";
            if (ShowOnTurn) c +=" Turn,";
            if (ShowOnRiver) c +=" River,";
            return c.CutLastChar();
        }

        /// <summary>
        /// Yields one description line for each Initial field whose value differs from Default, in
        /// the order reflection returns the fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<string> GetInitialDescriptionStrokes(List<PropertyInfo> customDescriptions)
        {
            return (from fieldInfo in GetInitialFields()
                where !IsDefaultField(fieldInfo)
                select GetFieldDescription(fieldInfo, customDescriptions));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<string> GetDynamicDecriptionStrokes(List<PropertyInfo> customDescriptions)
        {
            return (from fieldInfo in GetDynamicFields()
                    where !IsDefaultField(fieldInfo)
                    select GetFieldDescription(fieldInfo, customDescriptions));
        }

        /// <summary>
        /// Lists count as default when Default's list is null and this list is empty, or when both
        /// have the same number of elements, since the contents are not compared; other values are
        /// compared with object.Equals.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsDefaultField(FieldInfo fieldInfo)
        {
            object aValue = fieldInfo.GetValue(this);
            object bValue;

            if (aValue is System.Collections.IList)
            {
                bValue = fieldInfo.GetValue(Default);

                if (bValue == null)
                    return ((System.Collections.IList) (aValue)).Count == 0;

                return ((System.Collections.IList)(bValue)).Count == ((System.Collections.IList)(aValue)).Count;
            }

            // For bools and enums this is value equality; for Range it depends on that type's
            // Equals.
            return Equals(aValue, fieldInfo.GetValue(Default));
        }

        /// <summary>
        /// A property named after the field plus "Description" takes priority; otherwise Range
        /// fields use the shared range helper and bool fields use the PopupHudEditor resource
        /// property with the field's exact name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFieldDescription(FieldInfo fieldInfo, List<PropertyInfo> customDescriptions)
        {
            // Matching is by exact name, so renaming a field without renaming its custom
            // description property silently switches it to the generic text.
            PropertyInfo customDescription = customDescriptions.FirstOrDefault(x => x.Name == fieldInfo.Name + "Description");
            if (customDescription != null)
            {
                return (string)customDescription.GetValue(this);
            }

            if (fieldInfo.FieldType == typeof(Range))
                return AutoDescriptionHelper.GetRangeDescription((Range)fieldInfo.GetValue(this), fieldInfo.Name, typeof(PopupHudEditor));
            // A false flag is prefixed with the Not text; a bool field without a matching
            // PopupHudEditor property makes GetProperty return null and this line throw.
            if (fieldInfo.FieldType == typeof(bool))
                return $"{((bool)fieldInfo.GetValue(this) ? "" : Properties.Common.Not)}{(string)typeof(PopupHudEditor).GetProperty(fieldInfo.Name).GetValue(null, null)}";
            // Of the fields declared here, each one tagged Initial or Dynamic and not
            // DescriptionIgnore is a Range, a bool, or has a custom description property.
            throw new InvalidOperationException($"No description for field in display options \"{fieldInfo.Name}\"");
        }

        /// <summary>
        /// Reflects over the type rather than the instance, so the result is the same for every
        /// instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<FieldInfo> GetInitialFields()
        {
            return typeof(DisplayOptions).GetFieldsWithAttribute<InitialAttribute>().Where(x => !x.HasCustomAttribute<DescriptionIgnoreAttribute>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<FieldInfo> GetDynamicFields()
        {
            return typeof(DisplayOptions).GetFieldsWithAttribute<DynamicAttribute>().Where(x => !x.HasCustomAttribute<DescriptionIgnoreAttribute>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<PropertyInfo> GetAllProperties()
        {
            return typeof(DisplayOptions).GetProperties().ToList();
        }

        /// <summary>
        /// Returns every public property whose name ends in "Description", including ones that
        /// match no field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<PropertyInfo> GetCustomDescriptions()
        {
            return typeof(DisplayOptions).GetProperties().Where(x => x.Name.EndsWith("Description"));
        }

        /// <summary>
        /// Union removes duplicate ids; for example, hit filters [1, 2] and excluding filters [2,
        /// 3] yield 1, 2 and 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<int> GetDisplayFiltersIds()
        {
            foreach (var filterId in FiltersToHit.Union(ExcludingFilters))
                yield return filterId;
        }

        /// <summary>
        /// Yields the opportunity filter id when it is nonzero and yields nothing otherwise; the
        /// passed set of ids is not consulted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
        {
            if (OpportuniesFilterId != 0)
                yield return OpportuniesFilterId;
        }
    }
}
