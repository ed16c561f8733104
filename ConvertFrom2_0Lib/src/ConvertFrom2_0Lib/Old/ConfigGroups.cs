namespace ConvertFrom2_0Lib.Old;

using System;
using System.Collections.Generic;

/// <summary>
/// The board groups of version 2.0: the ids of the filters that group the boards of each street
/// (Config\boardGroups.cg, in XML).
/// </summary>
[Serializable]
public partial class ConfigBoardGroups
{
    public List<int> FlopGroups = new List<int>();

    public List<int> TurnGroups = new List<int>();

    public List<int> RiverGroups = new List<int>();
}

/// <summary>
/// The groups of the postflop diagram of version 2.0: the ids of the filters that make its rows on each street
/// (Config\postflopGroups.cg, in XML).
/// </summary>
[Serializable]
public partial class ConfigPostflopDiagramGroups
{
    public List<int> FlopGroups = new List<int>();

    public List<int> TurnGroups = new List<int>();

    public List<int> RiverGroups = new List<int>();
}
