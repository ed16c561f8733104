using System.Collections.Generic;
using System.Text;
using ZenreVex.DataModel;

namespace ZenreVex.DataView.Services
{
    /// <summary>Formats a preflop range with a weight per cell as a solver takes it.</summary>
    public interface ISolverExporter
    {
        /// <summary>
        /// The exporters in use are CrevSolverExporter for CardrunnersEV and StandartSolverExporter
        /// for every other format.
        /// </summary>
        StringBuilder Export(IEnumerable<WeightedPreflopCell> cells);
    }

    /// <summary>Gives each cell of a range of hands counts its weight in the exported range.</summary>
    public interface IPreflopRangeWeighter
    {
        /// <summary>
        /// The result may be lazy. PreflopRangeWeighter validates its input and throws only when
        /// the result is enumerated.
        /// </summary>
        IEnumerable<WeightedPreflopCell> WeightPreflopCells(PreflopRangeHandsCountInfo range);
    }

    /// <summary>The formats a preflop range is copied in.</summary>
    public enum ExportPreflopRangeFormats
    {
        SimplePostflop,
        CardrunnersEV
    }
}
