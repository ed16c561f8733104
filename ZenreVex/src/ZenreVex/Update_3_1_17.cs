/*
 * Migrates preflop-diagram settings once for version 3.1.17, deriving the newer positive "display
 * alternative range" flags from the older negative "do not display second diagram" flags.
 */
#region using

using ZenreVex.Config;

#endregion

namespace ZenreVex
{
    public class Update3_1_17 : IUpdateStartupHandler
    {
        public string Version => "3.1.17";

        public void OnUpdatedFirstRun()
        {
            // If DoNotDisplaySecondDiagramAtAll is true, all three display flags become false
            // regardless of the narrower settings.
            ConfigPreflopDiagram.I.DisplayAlternativeRangeInHUD = !ConfigPreflopDiagram.I.DoNotDisplaySecondDiagramAtAll && !ConfigPreflopDiagram.I.DoNotDisplayDoubleDiagramInHUD;
            ConfigPreflopDiagram.I.DisplayAlternativeRangeInPopups = !ConfigPreflopDiagram.I.DoNotDisplaySecondDiagramAtAll && !ConfigPreflopDiagram.I.DoNotDisplaySecondDiagramInMainPopup;
            ConfigPreflopDiagram.I.DisplayAlternativeRangeInStatInfo = !ConfigPreflopDiagram.I.DoNotDisplaySecondDiagramAtAll;
            ConfigPreflopDiagram.I.SeparateAlternativeRangeInStatInfo = ConfigPreflopDiagram.I.DisplaySecondDiagramSeparateInStatsPopup;
        }
    }
}
