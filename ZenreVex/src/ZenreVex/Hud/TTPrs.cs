/*
 * Builds TableTitleData from a title by substring checks. Tournaments get a buy-in in cents from
 * ParseBuyIn, and cash tables get a big blind in cents from ParseBb, halved for limit games.
 */
using ClientServerCommon;
using Common;
using Common.ExtensionMethods;
using ZenreVex.Common;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System;
using System.Linq;

namespace ZenreVex.Hud
{
    public class TTPrs : ITableTitleDataHelper
    {
        public TableTitleData GetData(string tableTitle)
        {
            TableTitleData tableTitleData = new TableTitleData();
            tableTitleData.TableTitle = tableTitle;
            // Takes the text before the first '-' and drops one more character, so "Alpha - ..."
            // gives "Alpha". A title with no '-' makes the length negative, and Substring throws.
            tableTitleData.TableName = tableTitle.Substring(0, tableTitle.IndexOf("-", StringComparison.Ordinal) - 1);
            tableTitleData.IsCap = tableTitle.Contains("CAP");
            tableTitleData.IsTourney = tableTitle.Contains("Tournament");
            tableTitleData.IsZoom = tableTitle.Contains(" Zoom ");
            // Limit needs "Limit" or "FL" and none of the no-limit or pot-limit markers, so "Pot
            // Limit" alone is not limit.
            tableTitleData.IsLimit = ((tableTitle.Contains("Limit") || tableTitle.Contains("FL")) && (!tableTitle.Contains("No Limit") && !tableTitle.Contains("Pot Limit") && !tableTitle.Contains("NL") && !tableTitle.Contains("PL")));
            tableTitleData.IsOmaha = tableTitle.Contains("Omaha Pot Limit");
            // Hold'em is any title without "Omaha", while IsOmaha needs the exact phrase "Omaha
            // Pot Limit", so other Omaha titles count as neither.
            tableTitleData.IsHoldem = !tableTitle.Contains("Omaha");
            tableTitleData.IsPotLimit = tableTitle.Contains("Pot Limit");
            if (tableTitleData.IsTourney)
            {
                tableTitleData.BuyinInCents = ParseBuyIn(tableTitle);
            }
            else
            {
                tableTitleData.BBAmount = ParseBb(tableTitle, tableTitleData.IsLimit);
            }
            return tableTitleData;
        }

        public int? ParseBuyIn(string tableTitle)
        {
            // Point, FPP and free events count as a zero buy-in.
            if (tableTitle.Contains("FPP") || tableTitle.Contains(" Points ") || tableTitle.Contains("Free "))
            {
                return 0;
            }
            string lowerTitle = tableTitle.ToLower();
            if (tableTitle.Contains("The Big $22"))
            {
                return 2200;
            }
            bool isSatellite = tableTitle.Contains(" Sat:");
            // These named non-satellite events return 0; "The Big $22" is checked first so it
            // keeps 2200.
            if (!isSatellite && (lowerTitle.Contains("sunday million") || lowerTitle.Contains("sunday storm") || lowerTitle.Contains("the big")))
            {
                return 0;
            }
            if (tableTitle.Contains(isSatellite ? "Sat:" : "$"))
            {
                // Satellites read the number at "Sat" and others read it at "$". For example, 5.5
                // gives 550 cents after the truncating cast. Values above 5000 give 0.
                double buyIn = tableTitle.ParseDouble(isSatellite ? "Sat" : "$");
                if (buyIn > 5000.0)
                {
                    return 0;
                }
                return (int)(buyIn * 100.0);
            }
            // Null means no buy-in marker was found, unlike 0, which is a known zero buy-in.
            return null;
        }

        public int ParseBb(string tableTitle, bool isLimit)
        {
            // The number read at "/" is scaled to cents, so 1 gives 100.
            int result = (int)(tableTitle.ParseDouble("/") * 100.0);
            if (isLimit)
            {
                // For limit games the figure is halved, so a parsed 2 gives 100.
                result /= 2;
            }
            return result;
        }
    }
}
