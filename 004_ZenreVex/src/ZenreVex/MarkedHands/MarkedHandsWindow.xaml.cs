namespace ZenreVex.MarkedHands
{
    public partial class MarkedHandsWindow
    {
    }
}
