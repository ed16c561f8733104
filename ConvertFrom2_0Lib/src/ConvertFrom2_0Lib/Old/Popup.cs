namespace ConvertFrom2_0Lib.Old;

using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// A HUD profile of version 2.0 (Config\Hud\Profiles\*.hprofile, in protobuf through <see cref="ProtobufOldModel"/>).
/// </summary>
[ProtoContract]
public class HudProfile
{
    [ProtoMember(1)]
    public int Id;

    [ProtoMember(2)]
    public string Name;

    [ProtoMember(3)]
    public bool IsBase;

    /// <summary>
    /// This may hold a Popup only when it is read through ProtobufOldModel, because the default
    /// model does not know the subtypes.
    /// </summary>
    [ProtoMember(4)]
    public Popup Popup;
}

/// <summary>
/// A popup profile of version 2.0 (Config\Profiles\*.profile, in protobuf through <see cref="ProtobufOldModel"/>).
/// </summary>
[ProtoContract]
public class PopupProfile
{
    [ProtoMember(1)]
    public int Id;

    [ProtoMember(2)]
    public string Name;

    [ProtoMember(3)]
    public bool IsBase;

    [ProtoMember(4)]
    public Popup Popup;
}

/// <summary>
/// An item placed on a stat page of version 2.0: where it stands, its size and when it is shown. The items are a popup
/// or a <see cref="StatPageItemContainer{T}"/> holding a table, a preflop diagram, notes or hands
/// (the subtypes are declared in <see cref="ProtobufOldModel"/>).
/// </summary>
[ProtoContract]
public class StatPageItem
{
    [ProtoMember(1)]
    public Guid IdInPage;

    /// <summary>
    /// The initializer keeps the point non-null when the file holds none.
    /// </summary>
    [ProtoMember(2)]
    public PointXY StartPointXY = new PointXY();

    /// <summary>
    /// The converter ignores Width and Height for preflop diagrams and keeps them for every other
    /// item.
    /// </summary>
    [ProtoMember(3)]
    public double Width;

    [ProtoMember(4)]
    public double Height;

    [ProtoMember(5)]
    public DisplayOptions DisplayOptions = new DisplayOptions();
}

/// <summary>
/// A stat page item that holds one child: a table, a preflop diagram, notes, hands or an inner popup.
/// </summary>
[ProtoContract]
public class StatPageItemContainer<T> : StatPageItem
{
    /// <summary>
    /// Field 1 here does not clash with field 1 of StatPageItem, because protobuf-net writes a
    /// subtype's members in a message of their own under its subtype number.
    /// </summary>
    [ProtoMember(1)]
    public T Child;
}

/// <summary>
/// A point on a stat page.
/// </summary>
[ProtoContract]
public class PointXY
{
    [ProtoMember(1)]
    public double X;

    [ProtoMember(2)]
    public double Y;
}

/// <summary>
/// A popup of version 2.0: its stat pages (tabs) and their look. A popup is itself an item of a stat page.
/// </summary>
[ProtoContract]
public class Popup : StatPageItem
{
    /// <summary>
    /// Field 1 does not clash with the base class for the same reason as in the container. The
    /// converter turns this Guid into the popup's int Id.
    /// </summary>
    [ProtoMember(1)]
    public Guid Guid;

    [ProtoMember(2)]
    public List<StatPage> StatPages = new List<StatPage>();

    /// <summary>The tabs stand on the left, one below another.</summary>
    [ProtoMember(3)]
    public bool IsVertical;

    /// <summary>The popup has the default background, not <see cref="CustomBackground"/>.</summary>
    [ProtoMember(4)]
    public bool IsBackgroundDefault;

    [ProtoMember(5)]
    public string CustomBackground;

    [ProtoMember(6)]
    public bool IsSmallerTabsSize;
}

/// <summary>
/// A stat page (tab) of a popup of version 2.0.
/// </summary>
[ProtoContract]
public class StatPage
{
    [ProtoMember(1)]
    public int Id;

    [ProtoMember(2)]
    public string Name;

    [ProtoMember(3)]
    public bool IsBase;

    [ProtoMember(4)]
    public string Title;

    /// <summary>
    /// The items here are the subtypes declared in ProtobufOldModel; a file read without that model
    /// cannot hold them.
    /// </summary>
    [ProtoMember(5)]
    public List<StatPageItem> StatPageItems = new List<StatPageItem>();
}

/// <summary>
/// The preflop diagram of a filter, of a given size.
/// </summary>
[ProtoContract]
public class PreflopDiagramOptions
{
    [ProtoMember(1)]
    public int FilterId;

    /// <summary>
    /// This is passed on unchanged as the diagram's size.
    /// </summary>
    [ProtoMember(2)]
    public int SizeId;
}

/// <summary>
/// The notes of a note group.
/// </summary>
[ProtoContract]
public class NotesContainer
{
    [ProtoMember(1)]
    public Guid Id;

    /// <summary>The title of the note group.</summary>
    [ProtoMember(2)]
    public string NoteGroup;
}

/// <summary>
/// The list of the hands that a filter hit.
/// </summary>
[ProtoContract]
public class HandListOptions
{
    [ProtoMember(1)]
    public int FilterId;
}
