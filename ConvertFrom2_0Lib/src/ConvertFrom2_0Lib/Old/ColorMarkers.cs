namespace ConvertFrom2_0Lib.Old;

using System;
using System.Collections.Generic;
using ZenreVex.Poker;

/// <summary>
/// A color marker of version 2.0 (in XML, as the files below hold it).
/// </summary>
[Serializable]
public class ColorMarker
{
    public Guid Id;

    public string Color;

    public string Description;

    public bool IsReg;
}

/// <summary>
/// A player's color marker of version 2.0 (ColorMarkers\*.cm, in XML).
/// </summary>
[Serializable]
public class PlayerColorMarker
{
    public PlayerNickname Player;

    public ColorMarker ColorMarker;
}

/// <summary>
/// A player of version 2.0: nickname and room.
/// </summary>
[Serializable]
public class PlayerNickname
{
    public string Nickname;

    public Rooms Room;
}

/// <summary>
/// The color markers of version 2.0 (Config\colorMarkers.cg, in XML).
/// </summary>
[Serializable]
public partial class ConfigColorMarkers
{
    public List<ColorMarker> ColorMarkers = new List<ColorMarker>();
}
