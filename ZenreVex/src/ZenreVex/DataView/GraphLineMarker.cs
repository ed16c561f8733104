namespace ZenreVex.DataView
{
    /// <summary>A mark on a win graph: where it stands along the hands axis and what it says.</summary>
    public class GraphLineMarker
    {
        public double X { get; set; }

        public string Title { get; set; }
    }
}
