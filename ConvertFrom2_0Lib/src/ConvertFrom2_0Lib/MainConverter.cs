/*
 * Runs the whole data migration in a fixed sequence: filter groups, filters, popups, fonts, config
 * files, color markers and then notes.
 */
namespace ConvertFrom2_0Lib;

using Common;
using ZenreVex.Config;

public class MainConverter
{
    public void Convert()
    {
        new FilterGroupsConverter().ConvertFilterGroups();
        FilterConverter.ConvertFilters();
        new PopupConverter().ConvertHudProfiles();
        new PopupConverter().ConvertPopups();
        new TemplatesConverter().ConvertFonts();
        ConvertConfig();
        // Color markers run after ConvertConfig, which has already migrated the ConfigColorMarkers
        // list that the marker step matches against.
        new ColorMarkersConverter().ConvertColorMarkers();
        NotesConverter.ConvertAllNotes();
    }

    public void ConvertConfig()
    {
        // Bet sizing is the only config read with a protobuf loader; the others fall back to the
        // XML default.
        ConfigConverter.ConvertConfig<Old.ConfigBetSizing, ConfigBetSizing>(
            @"\Config\betSizing.cg",
            new SaveLoadObjectProto()
        );
        ConfigConverter.ConvertConfig<Old.ConfigBoardGroups, ConfigBoardGroups>(
            @"\Config\boardGroups.cg"
        );
        ConfigConverter.ConvertConfig<Old.ConfigPostflopDiagramGroups, ConfigPostflopDiagram>(
            @"\Config\postflopGroups.cg"
        );
        ConfigConverter.ConvertConfigColorMarkers();
    }
}
