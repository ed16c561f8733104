namespace ConvertFrom2_0Lib.Old;

using ProtoBuf.Meta;

/// <summary>
/// The protobuf model of the files of version 2.0: the old classes' own members, and the kinds of stat page items and
/// of cell contents that the files held under their base classes, with the field numbers 2.0 wrote them under.
/// It is a model of its own so that the default one, which reads the current files, stays as it is.
/// </summary>
public static class ProtobufOldModel
{
    private static RuntimeTypeModel model;

    /// <summary>
    /// The model is built on first use and then reused.
    /// </summary>
    public static RuntimeTypeModel Model => model ?? (model = Create());

    private static RuntimeTypeModel Create()
    {
        var oldModel = RuntimeTypeModel.Create();

        // The subtype numbers 10 to 15 are the field numbers 2.0 wrote, so changing or reusing one
        // would misread the old files. They stay above the base class's own members, which run
        // from 1 to 5.
        oldModel.Add(typeof(StatPageItem), true)
            .AddSubType(10, typeof(Popup))
            .AddSubType(11, typeof(StatPageItemContainer<Popup>))
            .AddSubType(12, typeof(StatPageItemContainer<Table>))
            .AddSubType(13, typeof(StatPageItemContainer<PreflopDiagramOptions>))
            .AddSubType(14, typeof(StatPageItemContainer<NotesContainer>))
            .AddSubType(15, typeof(StatPageItemContainer<HandListOptions>));

        // CellContent has no members of its own; its subtypes are told apart only by these
        // numbers, 10 to 13.
        oldModel.Add(typeof(CellContent), true)
            .AddSubType(10, typeof(FilterCell))
            .AddSubType(11, typeof(TextCellContent))
            .AddSubType(12, typeof(PostflopDiagramCell))
            .AddSubType(13, typeof(NotesIcon));

        return oldModel;
    }
}
