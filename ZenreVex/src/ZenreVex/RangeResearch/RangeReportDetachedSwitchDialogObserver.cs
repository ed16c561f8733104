/*
 * Closes any open range-report popup when a profile is picked, reopens it detached with that
 * profile, and saves the profile id in the config.
 */
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace ZenreVex.RangeResearch;

public class RangeReportDetachedSwitchDialogObserver : ISwitchProfileDialogObserver
{
    /// <summary>
    /// Must be set before OnProfileSwitched runs; PopupWindow may stay null.
    /// </summary>
    public RangeReportResultViewModel RangeReportResultViewModel;
    public Window PopupWindow;

    public void OnProfileSwitched(GameTypeOption gameType, int profileId)
    {
        PopupWindow?.Close();
        RangeReportResultViewModel.OpenPopupDetached(RangeReportResultViewModel.StatisticsViewContext.Do(delegate(StatisticsViewContext x)
        {
            x.PopupProfile = MultyEntityExtensions.GetEntity<PopupProfile>(profileId);
        }));
        ConfigRangeResearch.I.ReportPopupProfileId = profileId;
        ConfigRangeResearch.I.Save();
    }

    /// <summary>
    /// Game type switches are ignored.
    /// </summary>
    public void OnGameTypeSwitched(GameTypeOption gameType, int profileId)
    {
    }
}
