/*
 * Builds the current color marker config by passing each marker of version 2.0, in list order,
 * through one shared converter instance.
 */
namespace ConvertFrom2_0Lib.Old;

using System.Linq;

public partial class ConfigColorMarkers : IOldConvert<ZenreVex.Config.ConfigColorMarkers>
{
    public ZenreVex.Config.ConfigColorMarkers Convert()
    {
        var converter = new ColorMarkersConverter();
        return new ZenreVex.Config.ConfigColorMarkers
        {
            ColorMarkers = ColorMarkers.Select(converter.ConvertColorMarker).ToList()
        };
    }
}
