/*
 * Gathers the report data of several players from the shared PsdCache into one PlayerReportData.
 * Players with no cached statistics or no report data are skipped, so an empty list gives an empty
 * result.
 */
using System.Collections.Generic;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using Common;

namespace ZenreVex.Database
{
    public class PlayerReportDataHelper
    {
        public static PlayerReportData LoadReportHandData(List<NicknameRoom> players)
        {
            PsdCache dbc = Workflow.Get<PsdCache>();
            PlayerReportData prd = new PlayerReportData();
            foreach (NicknameRoom p in players)
            {
                PlayerStatisticsData psd = dbc.GetPsd(p);
                if (psd != null && psd.ReportData != null)
                {
                    prd.Add(psd.ReportData);
                }
            }
            return prd;
        }
    }
}
