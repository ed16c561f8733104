namespace ZenreVex.Replayer.Chips
{
    /// <summary>A chip of a replayer theme: its value (the picture's file name) and its picture.</summary>
    public class ReplayerChip
    {
        public double Value { get; set; }

        public string FileName { get; set; }

        public override string ToString()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
