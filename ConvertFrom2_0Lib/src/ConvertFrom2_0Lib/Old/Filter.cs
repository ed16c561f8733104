namespace ConvertFrom2_0Lib.Old;

using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Poker;

/// <summary>
/// A filter of version 2.0 (Config\Filters\*.filter, in protobuf through <see cref="ProtobufOldModel"/>).
/// </summary>
[ProtoContract]
public class Filter
{
    /// <summary>
    /// This is the id that other settings name in their FilterId fields.
    /// </summary>
    [ProtoMember(1)]
    public int Id;

    [ProtoMember(2)]
    public string Name;

    [ProtoMember(3)]
    public bool IsBase;

    /// <summary>
    /// Lists start out empty, so a filter whose file has no entries gets an empty list rather than
    /// null.
    /// </summary>
    [ProtoMember(4)]
    public List<StreetFilterOptions> Streets = new List<StreetFilterOptions>();

    [ProtoMember(5)]
    public List<int> GroupsIds = new List<int>();

    /// <summary>The filter took the postflop diagram's groups of the settings, not its own.</summary>
    [ProtoMember(6)]
    public bool IsPostflopDiagramGroupsDefault;

    /// <summary>
    /// The name stands as 2.0 spelled it.
    /// </summary>
    [ProtoMember(7)]
    public HandStrengthFilter HandStregth = new HandStrengthFilter();

    /// <summary>
    /// Keys are unique, so each parameter holds at most one value.
    /// </summary>
    [ProtoMember(8)]
    public Dictionary<HandOptionParameters, double> HandOptions = new Dictionary<HandOptionParameters, double>();

    [ProtoMember(9)]
    public List<int> BoardGroupsIds = new List<int>();

    /// <summary>The filter took the board groups of the settings, not its own.</summary>
    [ProtoMember(10)]
    public bool IsBoardGroupsDefault;

    /// <summary>
    /// There is no initializer, so this stays null when the file holds no bet sizing.
    /// </summary>
    [ProtoMember(11)]
    public ConfigBetSizing BetSizing;

    /// <summary>The filter took the bet sizings of the settings, not its own.</summary>
    [ProtoMember(12)]
    public bool IsBetSizingGroupsDefault;

    [ProtoMember(13)]
    public BuildStatRules BuildStatRules = new BuildStatRules();
}

/// <summary>
/// How the statistic of a filter of version 2.0 was built.
/// </summary>
[ProtoContract]
public class BuildStatRules
{
    [ProtoMember(1)]
    public bool DoNotBuildSecondDiagram;
}

/// <summary>
/// The actions and details of one street in a filter of version 2.0.
/// </summary>
[ProtoContract]
public class StreetFilterOptions
{
    [ProtoMember(1)]
    public Streets Street;

    [ProtoMember(2)]
    public StreetDetails StreetDetails;

    /// <summary>The rows of actions, each a list of its own.</summary>
    [ProtoMember(3)]
    public List<ActionList> Actions = new List<ActionList>();
}

/// <summary>
/// One row of actions of a street (protobuf keeps no list of lists, so each row is an object of its own).
/// </summary>
[ProtoContract]
public class ActionList
{
    [ProtoMember(1)]
    public List<ActionInFilter> List = new List<ActionInFilter>();
}

/// <summary>
/// An action in a filter of version 2.0; the parameters whose value was -1 had no upper bound.
/// </summary>
[ProtoContract]
public class ActionInFilter
{
    [ProtoMember(1)]
    public ActionTypes Type;

    /// <summary>The action is the player's own (2.0 called him the hero), not a villain's.</summary>
    [ProtoMember(2)]
    public bool IsHerosAction;

    [ProtoMember(3)]
    public Dictionary<ActionParameters, double> Pars = new Dictionary<ActionParameters, double>();

    /// <summary>
    /// IsRequired makes protobuf-net write the positions even when they hold the enum's zero value.
    /// </summary>
    [ProtoMember(4, IsRequired = true)]
    public Positions Positions;

    [ProtoMember(5)]
    public List<FilterStatRange> StatRanges = new List<FilterStatRange>();

    [ProtoMember(6)]
    public bool IsStatRangesAppliedToLeftVillains;
}

/// <summary>
/// A range of another filter's statistic that a player of an action must have.
/// </summary>
[ProtoContract]
public class FilterStatRange
{
    [ProtoMember(1)]
    public int FilterId;

    [ProtoMember(2)]
    public Range Range;

    /// <summary>
    /// The name stands as 2.0 spelled it.
    /// </summary>
    [ProtoMember(3)]
    public int MinOpportuniesCount;
}

/// <summary>
/// The players and the pot at the start of a street, as bounds (a right bound of -1: none).
/// </summary>
[ProtoContract]
public class StreetDetails
{
    [ProtoMember(1)]
    public double PlayersLeft;

    [ProtoMember(2)]
    public double PlayersRight;

    [ProtoMember(3)]
    public double InitialPotLeft;

    /// <summary>
    /// A right bound of -1 or double.MaxValue means no upper bound; a left bound of 0 or less means
    /// no lower bound.
    /// </summary>
    [ProtoMember(4)]
    public double InitialPotRight;

    /// <summary>Any count of players (from two to a full table of ten) and any pot.</summary>
    public bool IsDefault =>
        PlayersLeft <= 2 && (PlayersRight < 0 || PlayersRight >= 10)
        && InitialPotLeft <= 0 && (InitialPotRight < 0 || InitialPotRight == double.MaxValue);
}

/// <summary>
/// The hand strength part of a filter of version 2.0: the preflop range (169 hands) and an expression over numbered
/// cells, e.g. "(1&amp;2)|!3", each cell a board and a made hand.
/// </summary>
[ProtoContract]
public class HandStrengthFilter
{
    /// <summary>
    /// protobuf-net normally adds what it reads to an array that already exists. Without
    /// OverwriteList, the 169 initial values would be followed by the 169 read from the file,
    /// giving 338. With it, the file's array replaces them.
    /// </summary>
    [ProtoMember(1, OverwriteList = true)]
    public bool[] PreflopRange = CreateFullPreflopRange();

    [ProtoMember(2)]
    public string SystemStr;

    /// <summary>
    /// The keys are the cell numbers that SystemStr names; for example, "(1&amp;2)|!3" needs keys
    /// 1, 2 and 3.
    /// </summary>
    [ProtoMember(3)]
    public Dictionary<int, HandStrengthFilterCell> DicId_HandStrengthCell = new Dictionary<int, HandStrengthFilterCell>();

    /// <summary>
    /// This is the default when the file has no range: all 169 preflop hands are set to true.
    /// </summary>
    private static bool[] CreateFullPreflopRange()
    {
        var range = new bool[169];
        for (var i = 0; i < range.Length; i++)
            range[i] = true;
        return range;
    }
}

/// <summary>
/// A cell of the hand strength expression: the board of each street and the made hand on one of them.
/// </summary>
[ProtoContract]
public class HandStrengthFilterCell
{
    [ProtoMember(1)]
    public FlopBoard FlopBoardMask;

    [ProtoMember(2)]
    public TurnBoard TurnBoardMask;

    [ProtoMember(3)]
    public RiverBoard RiverBoardMask;

    /// <summary>
    /// This is nullable, so it stays null when the file names no street.
    /// </summary>
    [ProtoMember(4)]
    public Streets? HandValueStreet;

    [ProtoMember(5)]
    public HandValues HandValueMask;
}
