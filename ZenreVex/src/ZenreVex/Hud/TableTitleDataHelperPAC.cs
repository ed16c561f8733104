/*
 * Reads game type and tournament buy-in from a table title by keyword: "FLH" marks limit, and
 * "PLO" marks Omaha, otherwise Hold'em.
 */
using ClientServerCommon;
using Common;
using Common.ExtensionMethods;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Hud
{
    public class TableTitleDataHelperPAC : ITableTitleDataHelper
    {
        private static List<string> _tourneyKeywords = new List<string>
        {
            "Carmen",
            "Apatzingan",
            "Frisco",
            "Porto",
            "Leganes",
            "Balakovo",
            "Le Mans"
        };

        public TableTitleData GetData(string tableTitle)
        {
            TableTitleData tableTitleData = new TableTitleData
            {
                TableTitle = tableTitle,
                IsLimit = tableTitle.Contains("FLH"),
                IsTourney = (tableTitle.Contains("SNG") || tableTitle.StartsWith("Tour") || tableTitle.Contains("Sit & Go")),
                IsOmaha = tableTitle.Contains("PLO"),
                IsHoldem = !tableTitle.Contains("PLO")
            };
            if (tableTitleData.IsTourney)
            {
                // The number is parsed from index 0 and divided by 100 when the title contains
                // "¢".
                tableTitleData.BuyinInCents = tableTitle.ParseDouble(0, null) / (tableTitle.Contains("¢") ? 100 : 1);
            }
            return tableTitleData;
        }
    }
}
