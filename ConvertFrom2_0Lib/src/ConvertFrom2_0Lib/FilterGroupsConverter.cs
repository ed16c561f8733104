/*
 * Migrates filter groups. Every .fgroup file under Config\FilterGroups is loaded with the old
 * protobuf model, mapped field by field to the new FilterGroup and saved as protobuf into the new
 * model's directory.
 */
namespace ConvertFrom2_0Lib;

using System;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

public class FilterGroupsConverter
{
    public void ConvertFilterGroups()
    {
        var folder = Environment.CurrentDirectory + @"\Config\FilterGroups";
        // Loading passes the old protobuf model so the old files deserialize; saving uses a
        // default protobuf serializer.
        RefactoredObjectConverter.ConvertAll<Old.FilterGroup>(
            folder,
            ".fgroup",
            ConvertAndSaveFilterGroup,
            false,
            new SaveLoadObjectProto(Old.ProtobufOldModel.Model)
        );
    }

    private void ConvertAndSaveFilterGroup(Old.FilterGroup old)
    {
        var group = ConvertFilterGroup(old);
        // The target path is the current directory plus the FilterGroup relative directory and the
        // group's own file name.
        new SaveLoadObjectProto().SaveObject(
            Environment.CurrentDirectory
                + PathsProvider.GetRelativeDir<FilterGroup>()
                + "\\"
                + group.GetFileName(),
            group
        );
    }

    public FilterGroup ConvertFilterGroup(Old.FilterGroup oldGroup)
    {
        return new FilterGroup()
        {
            Abbreviation = oldGroup.Abbreviation,
            Color = oldGroup.Color,
            Description = oldGroup.Description,
            FilterId = oldGroup.FilterId,
            Id = oldGroup.Id,
            IsBase = oldGroup.IsBase,
            IsWeak = oldGroup.IsWeak,
            Name = oldGroup.Name
        };
    }
}
