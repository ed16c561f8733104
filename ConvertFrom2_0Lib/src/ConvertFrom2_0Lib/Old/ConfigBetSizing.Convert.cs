/*
 * Turns the bet sizings of version 2.0 into the current config through the filter converter.
 */
namespace ConvertFrom2_0Lib.Old;

public partial class ConfigBetSizing : IOldConvert<ZenreVex.Config.ConfigBetSizing>
{
    public ZenreVex.Config.ConfigBetSizing Convert()
    {
        return FilterConverter.ConvertConfigBetSizing(this);
    }
}
