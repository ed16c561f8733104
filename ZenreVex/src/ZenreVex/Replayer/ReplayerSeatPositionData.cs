using System.Windows;
using Common;
using Newtonsoft.Json;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Where one seat of a table size sits in a replayer theme: each point a fraction of the replayer's width and height.
    /// </summary>
    public class ReplayerSeatPositionData
    {
        /// <summary>
        /// The number of seats at the table this position is for.
        /// </summary>
        public int TableSize;

        public int SeatIndex;

        /// <summary>The theme's flag of the seat, set in the default theme for the seats 1 to 3 of six.</summary>
        public bool IsReversed;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point SeatPosition;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point ShownHoldemCard1;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point ShownHoldemCard2;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point HiddenHoldemCard1;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point HiddenHoldemCard2;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point ChipsLeftBottomCorner;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point DealerChipPosition;

        [JsonConverter(typeof(RoundedPointJsonConverter), 3)]
        public Point ColorMarkerTopLeft;

        /// <summary>
        /// For JSON reading, which fills the fields one by one.
        /// </summary>
        public ReplayerSeatPositionData()
        {
        }

        /// <summary>
        /// From a theme's pixel values: the replayer's width and height the values were taken at, then the points
        /// (x, y) of the seat, the two shown cards, the two hidden cards, the chips, the dealer chip and the colour marker.
        /// </summary>
        public ReplayerSeatPositionData(int tableSize, int seatIndex, bool isReversed, double[] pixels)
        {
            TableSize = tableSize;
            SeatIndex = seatIndex;
            IsReversed = isReversed;

            // pixels needs at least 18 values: the width and height, then eight points as x, y.
            // With width 800 and height 600, a seat at (400, 150) becomes (0.5, 0.25). A zero
            // width or height gives infinite or NaN points.
            double width = pixels[0];
            double height = pixels[1];
            // Reads pixels[index] as x and pixels[index + 1] as y.
            Point At(int index) => new Point(pixels[index] / width, pixels[index + 1] / height);

            SeatPosition = At(2);
            ShownHoldemCard1 = At(4);
            ShownHoldemCard2 = At(6);
            HiddenHoldemCard1 = At(8);
            HiddenHoldemCard2 = At(10);
            ChipsLeftBottomCorner = At(12);
            DealerChipPosition = At(14);
            ColorMarkerTopLeft = At(16);
        }
    }
}
