namespace ConvertFrom2_0Lib.Old;

using ZenreVex.Config;

public partial class ConfigPostflopDiagramGroups : IOldConvert<ConfigPostflopDiagram>
{
    /// <summary>The current settings of the postflop diagram with the groups of version 2.0.</summary>
    public ConfigPostflopDiagram Convert()
    {
        // The 2.0 groups of each street replace the groups on the object taken here, and that same
        // object is returned.
        var config = ConfigPostflopDiagram.I;
        config.FlopGroups = FlopGroups;
        config.TurnGroups = TurnGroups;
        config.RiverGroups = RiverGroups;
        return config;
    }
}
