/*
 * Turns a text message from an external side-software source into one of three message objects: a
 * hand start, a player action or a dealt street. Parse splits the message into fields, picks the
 * kind from the first field, and reads amounts as whole hundredths when IsCaption holds, otherwise
 * as invariant-culture decimals. A parsed start message stores its game number against its table
 * handle in a static map. Later action and deal messages for that game look the handle up there,
 * so they rely on their game's start having been parsed first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    public class DynamicMessageParser
    {
        private char delimiter;
        /// <summary>
        /// Splits a whole message into its top-level fields (U+001F, the ASCII unit separator).
        /// </summary>
        private const char char1F = '\u001F';
        /// <summary>
        /// Splits the players field of a start message into one record per seat.
        /// </summary>
        private const char char1E = '\u001E';
        /// <summary>
        /// Splits one player record into its fields.
        /// </summary>
        private const char char1D = '\u001D';
        /// <summary>
        /// Maps game number to table handle; start messages fill it and action and deal messages
        /// read it. It is static, so all callers share it, and the shown code never removes
        /// entries.
        /// </summary>
        private static Dictionary<long, IntPtr> idmap;

        /// <summary>
        /// A message with fewer fields than its kind reads throws ArgumentOutOfRangeException when
        /// the field list is indexed.
        /// </summary>
        public static IDynamicMessageData Parse(string msg, SideSoftware sideSoftware)
        {
            // Split keeps empty fields, so every field keeps its fixed position even when it is
            // blank.
            List<string> strokes = msg.Split(new[] { char1F }).ToList();

            DynamicMessageTypes messageType = GetMessageType(strokes[0]);

            if (messageType == DynamicMessageTypes.StartHand)
            {
                // Start fields: 1 game number, 2 table handle (hex when IsCaption, otherwise
                // decimal), 3 to 5 small blind, big blind and ante, and 6 table size. For example,
                // with IsCaption "1250" gives 12.5; otherwise "12.5" is read with a dot as decimal
                // mark whatever the current culture.
                var startMessage = new StartHandMessageData
                {
                    Type = DynamicMessageTypes.StartHand,
                    GameNumber = Convert.ToInt64(strokes[1]),
                    TableHwnd = sideSoftware.IsCaption()
                        ? new IntPtr(long.Parse(strokes[2], NumberStyles.HexNumber))
                        : new IntPtr(long.Parse(strokes[2])),
                    SBAmount = sideSoftware.IsCaption() ? strokes[3].ToInt() / 100d : Convert.ToDouble(strokes[3], CultureInfo.InvariantCulture),
                    BBAmount = sideSoftware.IsCaption() ? strokes[4].ToInt() / 100d : Convert.ToDouble(strokes[4], CultureInfo.InvariantCulture),
                    Ante = sideSoftware.IsCaption() ? strokes[5].ToInt() / 100d : Convert.ToDouble(strokes[5], CultureInfo.InvariantCulture),
                    TableSize = Convert.ToInt32(strokes[6]),
                    OriginalMessage = msg
                };

                if (sideSoftware.IsCaption())
                {
                    // With IsCaption, field 7 is the hero name and the players move to field 8;
                    // otherwise the players are in field 7.
                    startMessage.Heroname = strokes[7];
                }

                // Empty records, such as one after a trailing separator, are skipped; records that
                // getPlayerMessageData rejects come back null and are left out.
                foreach (string rawPlayer in strokes[sideSoftware.IsCaption() ? 8 : 7].Split(new[] { char1E }).Where(x => !string.IsNullOrEmpty(x)))
                {
                    PlayerMessageData player = getPlayerMessageData(rawPlayer, sideSoftware);

                    if (player != null)
                        startMessage.Players.Add(player);
                }

                // For IsCaption sources the ante is added to each starting stack, so a stack of 10
                // with an ante of 0.5 becomes 10.5.
                if (sideSoftware.IsCaption() && startMessage.Ante > 0.0)
                    startMessage.Players.ForEach(x => x.InitialStacksize += startMessage.Ante);

                // Dictionary.Add throws if this game number is already present, so a second start
                // message for the same game fails here.
                idmap.Add(startMessage.GameNumber, startMessage.TableHwnd);

                return startMessage;
            }
            else if (messageType == DynamicMessageTypes.Action)
            {
                // Action fields: 1 game number, 2 nickname, 3 action code, 4 bet amount.
                var actionMsg = new ActionMessageData
                {
                    Type = DynamicMessageTypes.Action,
                    GameNumber = Convert.ToInt64(strokes[1]),
                    Nickname = strokes[2].Trim(),
                    ActionType = getActionType(strokes[3]),
                    OriginalMessage = msg
                };

                if (string.IsNullOrWhiteSpace(actionMsg.Nickname))
                    throw new InvalidDataException(string.Format("Can't read nickname from dynamic action message = '{0}'", msg));

                actionMsg.TableHwnd = idmap.GetValue(actionMsg.GameNumber);

                // Fold and check carry no amount, so field 4 is read only for call, raise and bet;
                // a blank field gives 0.
                if (actionMsg.ActionType != ActionTypes.Fold && actionMsg.ActionType != ActionTypes.Check)
                    actionMsg.BetAmount = string.IsNullOrWhiteSpace(strokes[4]) ? 0d :
                                          sideSoftware.IsCaption() ? strokes[4].ToInt() / 100d
                                                                   : Convert.ToDouble(strokes[4], CultureInfo.InvariantCulture);

                return actionMsg;
            }
            else if (messageType == DynamicMessageTypes.Deal)
            {
                // Deal fields: 1 game number, 2 street code, and card text from field 3 on. The
                // street code is shifted by 2 to fit Streets, so a received 1 becomes (Streets)3.
                var dealMsg = new DealMessageData
                {
                    Type = DynamicMessageTypes.Deal,
                    GameNumber = Convert.ToInt64(strokes[1]),
                    Street = (Streets)(Convert.ToInt32(strokes[2]) + 2),
                    OriginalMessage = msg
                };

                dealMsg.TableHwnd = idmap.GetValue(dealMsg.GameNumber);
                // Stays null when no field follows the street code. Otherwise concatenating onto
                // null starts from empty text.
                string cardStr = null;

                for (int i = 3; i < strokes.Count; i++)
                    cardStr += strokes[i].Trim();

                // For PacificCaption and FullTiltCaption the received card text is ignored and a
                // fixed string is set per street; any street other than flop or turn gets "2c".
                if (sideSoftware == SideSoftware.PacificCaption || sideSoftware == SideSoftware.FullTiltCaption)
                    cardStr = dealMsg.Street == Streets.Flop ? "AsAdAh"
                            : dealMsg.Street == Streets.Turn ? "Ac"
                            : "2c";

                // Rewriting "10" as "T" makes each card exactly two characters for the length test
                // below.
                if (sideSoftware == SideSoftware.WPNTools || sideSoftware == SideSoftware.IPokerTools)
                    if (cardStr != null) cardStr = cardStr.Replace("10", "T");

                // Cards are added only for the flop, or for another street when the text is
                // exactly one two-character card; any other text adds nothing.
                if (cardStr != null && (cardStr.Length == 2 || dealMsg.Street == Streets.Flop))
                {
                    // Null characters are stripped before the cards are read.
                    List<Card> cards = cardStr.Trim().Remove("\0").GetCards();
                    if (cards?.Count > 0)
                        dealMsg.NewBoardCards.AddRange(cards);
                }

                return dealMsg;
            }
            else
                throw new NotSupportedException();
        }

        /// <summary>
        /// Matches exactly and case-sensitively; any other text throws ArgumentException carrying
        /// that text.
        /// </summary>
        public static DynamicMessageTypes GetMessageType(string stroke)
        {
            if (stroke == "Action") return DynamicMessageTypes.Action;
            if (stroke == "StartHand") return DynamicMessageTypes.StartHand;
            if (stroke == "Deal") return DynamicMessageTypes.Deal;
            throw new ArgumentException(stroke);
        }

        /// <summary>
        /// Record fields: 0 zero-based seat, 1 nickname or "EmptySeat", 2 stack, 3 position index
        /// and 4 sitting flags. Null is returned for an empty seat, for a record with three or four
        /// fields, and for an IsCaption position of "-1". A two-field record gives a sitting-out
        /// player with only a seat and a name.
        /// </summary>
        private static PlayerMessageData getPlayerMessageData(string x, SideSoftware sideSoftware)
        {
            List<string> strokes = x.Split(new[] { char1D }).ToList();

            var res = new PlayerMessageData();
            // Converts to a one-based seat, so "0" becomes seat 1.
            res.SeatNmb = strokes[0].ToInt() + 1;

            if (strokes[1] == "EmptySeat")
                return null;

            res.Nickname = strokes[1].Trim();

            if (strokes.Count == 2)
            {
                res.IsSittingOut = true;
                return res;
            }

            if (strokes.Count < 5)
                return null;

            res.InitialStacksize = sideSoftware.IsCaption() ? strokes[2].ToInt() / 100d
                                 : Convert.ToDouble(strokes[2], CultureInfo.InvariantCulture);
            // A stack of -1 (within 1e-6) becomes 1.
            if (res.InitialStacksize.IsAlmostEqual(-1d, 1e-06))
                res.InitialStacksize = 1d;

            if (sideSoftware.IsCaption() && strokes[3] == "-1")
                return null;

            res.Position = getPosition(strokes[3]);
            // The player counts as sitting in only if the flag field contains a '1' anywhere.
            res.IsSittingOut = !strokes[4].Contains("1");

            // Throws only for a seated player with a blank nickname; a sitting-out player may have
            // none.
            if (!(res.IsSittingOut || !string.IsNullOrWhiteSpace(res.Nickname)))
                throw new InvalidDataException("Can't read nickname from dynamic message stroke = '" + x + "'");

            return res;
        }

        /// <summary>
        /// Each code is a single bit value, and "\0" also reads as fold. Any other text, including
        /// a combination of bits, throws.
        /// </summary>
        private static ActionTypes getActionType(string a)
        {
            switch (a)
            {
                case "1":
                case "\0":
                    return ActionTypes.Fold;
                case "2":
                    return ActionTypes.Call;
                case "4":
                    return ActionTypes.Raise;
                case "8":
                    return ActionTypes.Check;
                case "16":
                    return ActionTypes.Bet;
                default:
                    throw new ArgumentException("in getActionType");
            }
        }

        private static Positions getPosition(string a)
        {
            // Index n becomes flag value 1 << n, so "3" gives 8 cast to Positions.
            return (Positions)(1 << a.ToInt());
        }

        static DynamicMessageParser()
        {
            idmap = new Dictionary<long, IntPtr>();
        }
    }

    /// <summary>
    /// Result of a StartHand message; Players holds only the records that getPlayerMessageData
    /// accepted.
    /// </summary>
    public class StartHandMessageData : IDynamicMessageData
    {
        public DynamicMessageTypes Type { get; set; }
        public long GameNumber { get; set; }
        public IntPtr TableHwnd { get; set; }
        public string OriginalMessage { get; set; }

        public double SBAmount;
        public double BBAmount;
        public double Ante;
        public int TableSize;
        public string Heroname;
        public List<PlayerMessageData> Players = new List<PlayerMessageData>();

        public override string ToString()
        {
            // Prints the big blind before the small blind, adds the ante only when it is positive,
            // and ends with one player per line.
            return string.Format("StartHand, {0}, {1}, {2}/{3}{4}, {5}max, {6}\n{7}",
                GameNumber, TableHwnd, BBAmount, SBAmount,
                Ante > 0d ? " ante " + Ante : null,
                TableSize, Heroname,
                Players.AggregateToStr(x => x.ToString(), "\n"));
        }
    }

    /// <summary>
    /// Carries only the four members shared by every message kind, with no payload of its own.
    /// </summary>
    public class DynamicHandHistoryMessageData : IDynamicMessageData
    {
        public DynamicMessageTypes Type { get; set; }
        public long GameNumber { get; set; }
        public IntPtr TableHwnd { get; set; }
        public string OriginalMessage { get; set; }
    }
}
