/*
 * Builds the current board groups from those of version 2.0 by setting their flop, turn and river
 * filter id lists.
 */
namespace ConvertFrom2_0Lib.Old;

public partial class ConfigBoardGroups : IOldConvert<ZenreVex.Config.ConfigBoardGroups>
{
    public ZenreVex.Config.ConfigBoardGroups Convert()
    {
        return new ZenreVex.Config.ConfigBoardGroups
        {
            FlopGroups = FlopGroups,
            TurnGroups = TurnGroups,
            RiverGroups = RiverGroups
        };
    }
}
