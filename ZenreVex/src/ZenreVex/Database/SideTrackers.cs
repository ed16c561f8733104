namespace ZenreVex.Database
{
    /// <summary>The other trackers whose databases hands are imported from.</summary>
    public enum SideTrackers
    {
        HM1,
        HM2,
        PT4
    }
}
