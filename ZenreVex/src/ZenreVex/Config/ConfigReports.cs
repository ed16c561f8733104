/*
 * Stores the report screen's last state in one file through SingleFileObject, reached via the
 * static I. Cash and tournament reports each keep their own dictionaries of filter state and date
 * range, keyed by report type, and a boolean argument on every getter and setter picks which
 * dictionary is used. Setters replace any earlier entry for that report type. A missing date range
 * is answered with an all-time range ending now, which is not stored.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.DataView;
using ZenreVex.DataView.Reports;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [ProtoContract]
    public class ConfigReports : SingleFileObject<ConfigReports>
    {
        private static ConfigReports instance;

        public static ConfigReports I => instance ?? (instance = new ConfigReports().Load());

        //filters
        [ProtoMember(1, IsRequired = true)]
        public bool IsCashReportsSelected;
        /// <summary>
        /// An entry holds the last filters used for one report type; a lookup returns whatever
        /// GetValue yields when the type has no entry.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<ReportTypes, ReportFiltersStateInfo> CashReportFilters = new Dictionary<ReportTypes, ReportFiltersStateInfo>();
        [ProtoMember(3)]
        public Dictionary<ReportTypes, ReportFiltersStateInfo> TournamentsReportFilters = new Dictionary<ReportTypes, ReportFiltersStateInfo>();
        [ProtoMember(4)]
        public int LastSelectedAliasId;
        [ProtoMember(5)]
        public NicknameRoom? LastSelectedPlayer;

        //date ranges
        [ProtoMember(6)]
        public Dictionary<ReportTypes, ReportDateRange> CashReportDateRanges = new Dictionary<ReportTypes, ReportDateRange>();

        [ProtoMember(7)]
        public Dictionary<ReportTypes, ReportDateRange> TournamentsReportDateRanges = new Dictionary<ReportTypes, ReportDateRange>();

        /// <summary>
        /// A freshly constructed object starts with 10 here.
        /// </summary>
        [ProtoMember(8)]
        public int MaxLastFiltersCount = 10;

        public const string ReportFilterFileExtension = ".repf";

        /// <summary>
        /// This returns false for every nickname and room.
        /// </summary>
        public bool ToBuildReportOn(NicknameRoom nicknameRoom)
        {
            return false;
        }

        public ReportDateRange GetDateRange(ReportTypes reportType, bool isTournamentReport)
        {
            var dateRange = (isTournamentReport ? TournamentsReportDateRanges : CashReportDateRanges).GetValue(reportType);
            if (dateRange == null)
            {
                // The fallback is built at call time, so DateEnds is the current time and nothing
                // is added to the dictionary.
                dateRange = new ReportDateRange {AllTime = true, DateEnds = DateTime.Now};
            }
            return dateRange;
        }

        public void SetDateRange(ReportTypes reportType, ReportDateRange reportDateRange, bool isTournamentReport)
        {
            (isTournamentReport ? TournamentsReportDateRanges : CashReportDateRanges).AddOrSet(reportType, reportDateRange);
        }

        public ReportFiltersStateInfo GetLastFiltersInfo(ReportTypes reportType, bool isTourney)
        {
            return isTourney ? TournamentsReportFilters.GetValue(reportType) : CashReportFilters.GetValue(reportType);
        }

        /// <summary>
        /// isTourney chooses the tournament dictionary, otherwise the cash one; an existing entry
        /// for the type is overwritten.
        /// </summary>
        public void SetLastFiltersInfo(ReportTypes reportType, bool isTourney, ReportFiltersStateInfo filtersStateInfo)
        {
            if (isTourney)
            {
                TournamentsReportFilters.AddOrSet(reportType, filtersStateInfo);
            }
            else
            {
                CashReportFilters.AddOrSet(reportType, filtersStateInfo);
            }
        }
    }
}
