/*
 * Describes one replayer theme: sizes, positions, fonts, colours and per-seat placement data,
 * serialized with Json.NET through rounding converters. Images are not serialized. They load
 * lazily from ThemesDir + RootDir + a relative path on first access and are then cached in private
 * fields. Default supplies a built-in six-seat profile. GetSeatData resolves a seat's placement,
 * falling back to the next larger table size that has entries. LoadChips builds the chip list from
 * the theme's chips folder, taking each chip's value from its file name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Common;
using ZenreVex.Replayer.Chips;
using Newtonsoft.Json;

namespace ZenreVex.Replayer
{
    [Serializable]
    public class ReplayerProfile
    {
        /// <summary>
        /// RootDir is marked JsonIgnore, so a deserialized profile has no theme folder until
        /// RootDir is set. It must begin with a backslash, as in "\Nova [PS]", because paths are
        /// concatenated.
        /// </summary>
        private string _rootDir;

        private BitmapImage _backgroundBitmapSource;
        /// <summary>
        /// Background bitmap source
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public BitmapImage BackgroundBitmapSource
        {
            get
            {
                string backgroundFullPath;
                // The path is only built while nothing is cached. If the file is missing, null is
                // returned and the check runs again on the next access, so an image added later is
                // still picked up.
                if (_backgroundBitmapSource == null && File.Exists(backgroundFullPath = ReplayerPathProvider.ThemesDir + RootDir + ReplayerPathProvider.BackgroundRelativePath))
                {
                    _backgroundBitmapSource = new BitmapImage(new Uri(backgroundFullPath));
                }

                return _backgroundBitmapSource;
            }
        }

        private BitmapImage _tableBitmapSource;
        /// <summary>
        /// Table bitmap source
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public BitmapImage TableBitmapSource
        {
            get
            {
                string tableBitmapSoureFullPath;
                // Same lazy, existence-checked load as the background, using the table image path.
                if (_tableBitmapSource == null && File.Exists(tableBitmapSoureFullPath = ReplayerPathProvider.ThemesDir + RootDir + ReplayerPathProvider.TableRelativePath))
                {
                    _tableBitmapSource = new BitmapImage(new Uri(tableBitmapSoureFullPath));
                }

                return _tableBitmapSource;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        private BitmapImage _seatBitmapSource;
        /// <summary>
        /// Seat bitmap source
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public BitmapImage SeatBitmapSource
        {
            get
            {
                string seatBitmapSourceFullPath;
                // Same lazy, existence-checked load, using the seat image path.
                if (_seatBitmapSource == null && File.Exists(seatBitmapSourceFullPath = ReplayerPathProvider.ThemesDir + RootDir + ReplayerPathProvider.PlayerSeatRelativePath))
                {
                    _seatBitmapSource = new BitmapImage(new Uri(seatBitmapSourceFullPath));
                }

                return _seatBitmapSource;
            }
        }

        /// <summary>
        /// Each double and Point marked this way passes 3 to the converter's constructor. The ints
        /// and strings below use default serialization.
        /// </summary>
        [JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
        public double SeatWidth;

        [JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
        public double SeatHeight;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point BoardTopLeftCorner;

        [JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
        public double BoardCardWidth;

        [JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
        public double HiddenHoldemCardWidth;

        [JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
        public double VisibleHoldemCardWidth;

        [JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
        public double PotFotSize;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point PotTopLeftCorner;

        [JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
        public double StacksizeFontSize;

        public string StacksizeForeground;

        [JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
        public double NicknameFontSize;

        public string NicknameForeground;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point PotChipsStartPoint;

        [JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
        public double ChipWidth;

        public int MaxChipHeapsInPot;

        public int MaxChipHeapsInBet;

        public int MaxChipsInHeap;

        /// <summary>
        /// GetSeatData reads this list without a null check, so it must be assigned before seats
        /// are looked up. Default assigns it.
        /// </summary>
        public List<ReplayerSeatPositionData> SeatDatas;

        [JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
        public double ReplayerWidthToHeight;

        [JsonConverter(typeof(RoundedDoubleJsonConverter), 3)]
        public double ColorMarkerWidth;

        [JsonIgnore]
        public string RootDir
        {
            get { return _rootDir; }
            set { _rootDir = value; }
        }

        private static ReplayerProfile _default;
        /// <summary>
        /// Built once on first access and then shared. Any caller that changes a field of it
        /// changes it for every later user.
        /// </summary>
        public static ReplayerProfile Default
        {
            get
            {
                if (_default == null)
                {
                    _default = new ReplayerProfile { RootDir = @"\Nova [PS]" };

                    _default.SeatWidth = 0;
                    _default.SeatHeight = 0;

                    _default.BoardCardWidth = 0.05973715651135006;

#region SeatsString
                    // There is one entry per seat of a six-seat table, indices 0 to 5, and no
                    // other table sizes. GetSeatData therefore serves any smaller table from these
                    // six entries.
                    _default.SeatDatas = new List<ReplayerSeatPositionData>
                    {
                        new ReplayerSeatPositionData(6, 0, false, new double []{835,459,335,35,367,9,414,9,502,9,548,9,389,120,343,99,46,46}),
                        new ReplayerSeatPositionData(6, 1, true, new double []{835,459,651,105,681,78, 728, 78, 681,27, 728, 27, 598, 153, 647, 166,46,46}),
                        new ReplayerSeatPositionData(6, 2, true, new double []{835,459,651,286,681,260, 728, 260, 681,208, 728, 208, 616, 288, 670, 264,46,46}),
                        new ReplayerSeatPositionData(6, 3, true, new double []{835,459,336,387,366,361, 413, 361, 263,361, 310, 361, 367, 350, 458, 335,46,46}),
                        new ReplayerSeatPositionData(6, 4, false, new double []{835,459,23,286,54,260, 101, 260, 54,208, 101, 208, 180, 289, 217, 296,46,46}),
                        new ReplayerSeatPositionData(6, 5, false, new double []{835,459,23,105,54,78, 101, 78, 54,27, 101, 27, 194, 152, 162, 173,46,46}),
                    };
#endregion SeatsString

                    _default.BoardTopLeftCorner = new Point(0.34169653524492233, 0.3899782135076253);
                    _default.PotTopLeftCorner = new Point(0.44922341696535245, 0.3333333333333333);

                    _default.StacksizeFontSize = 16;
                    _default.StacksizeForeground = "#D0ECCA";

                    _default.PotFotSize = 16;
                    _default.NicknameFontSize = 16;

                    _default.PotChipsStartPoint = new Point(0.4444444444444444, 0.5882352941176471);

                    _default.DeckBackground = "Gray";

                    _default.ChipWidth = 0.5789473684210527;

                    // This equals 835 / 459, the first two numbers in every seat entry above.
                    _default.ReplayerWidthToHeight = 1.8191721132897603;
                }

                return _default;
            }
        }

        private List<Chips.ReplayerChip> _chips;
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public List<Chips.ReplayerChip> Chips
        {
            // Loads from disk only while the cache is null. Setting Chips to null makes the next
            // read reload the folder.
            get
            {
                if (_chips == null)
                    _chips = LoadChips();

                return _chips;
            }
            set { _chips = value; }
        }

        public ReplayerSeatPositionData GetSeatData(int seatNmb, int tableSize)
        {
            //search static values
            ReplayerSeatPositionData seatData;
            // The second assignment to search compiles only because it uses the same member names,
            // types and order, which C# needs to reuse the anonymous type.
            var search = new
            {
                seatNmb,
                tableSize,
                nearestTableSize = 0
            };

            if (null != (seatData = SeatDatas.FirstOrDefault(x => x.SeatIndex == search.seatNmb && x.TableSize == search.tableSize)))
                return seatData;

            // If the requested table size has entries but not this seat, an empty result is
            // returned rather than borrowing from another size.
            if (SeatDatas.Any(x => x.TableSize == search.tableSize))
                return new ReplayerSeatPositionData();

            search = new
            {
                search.seatNmb,
                search.tableSize,
                nearestTableSize = SeatDatas.Where(x => x.TableSize >= search.tableSize).MinOrDefault(x => search.tableSize + Math.Abs(x.TableSize - search.tableSize))
            };

            // A nearest size of 0 means no larger table size exists, so no data can be borrowed.
            if (search.nearestTableSize == 0)
                return new ReplayerSeatPositionData();

            // For example, seat 2 of a 4-seat table gets seat 2 of the 6-seat layout. Seats 4 and
            // 5 of that layout are never reached for a 4-seat table.
            if (null != (seatData = SeatDatas.FirstOrDefault(x => x.TableSize == search.nearestTableSize && x.SeatIndex == search.seatNmb)))
                return seatData;

            return new ReplayerSeatPositionData();
        }

        public List<Chips.ReplayerChip> LoadChips()
        {
            var chips = new List<Chips.ReplayerChip>();
            var directory = ReplayerPathProvider.ThemesDir + RootDir + ReplayerPathProvider.ChipsRelativeDir;
            // All .png files in the chips folder are candidates. This includes the dealer chip
            // file, which the parse below rejects.
            var files = Directory.GetFiles(directory, "*.png");
            for (int i = 0; i < files.Length; i++)
            {
                var file = files[i];
                double value;
                // The invariant culture makes a dot the decimal separator on every system locale.
                // Names that don't parse as a number are skipped, such as ChipFileName.
                if (!double.TryParse(new FileInfo(file).Name.Remove(".png"), NumberStyles.Number,
                    CultureInfo.InvariantCulture, out value))
                    continue;
                chips.Add(new ReplayerChip { Value = value, FileName = file });
            }

            // The sort key is the negated value. Chips 5, 100 and 25 get keys -5, -100 and -25, so
            // ordering by key ascending puts 100, then 25, then 5.
            chips.SortBy(x => -1 * x.Value);

            return chips;
        }

        private string _deckBackground;
        /// <summary>
        /// Unlike the image properties this is serialized. Default sets it to "Gray".
        /// </summary>
        public string DeckBackground
        {
            get { return _deckBackground; }
            set { _deckBackground = value; }
        }

        private BitmapImage _dealerChipBitmap;
        [JsonIgnore]
        public BitmapImage DealerChipBitmap
        {
            get
            {
                // ChipFileName has no leading backslash, so a separator is inserted between it and
                // the chips folder.
                if (_dealerChipBitmap == null)
                    _dealerChipBitmap = new BitmapImage(new Uri(ReplayerPathProvider.ThemesDir + RootDir + ReplayerPathProvider.ChipsRelativeDir + @"\" + ReplayerPathProvider.ChipFileName));

                return _dealerChipBitmap;
            }
        }
    }
}
