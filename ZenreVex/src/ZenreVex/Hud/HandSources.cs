namespace ZenreVex.Hud
{
    /// <summary>Where the hand shown in a HUD comes from: the live table's messages, the auto import or the replayer.</summary>
    public enum HandSources
    {
        /// <summary>
        /// Built from a side program's messages while the table plays.
        /// </summary>
        Dynamic,
        AutoImport,
        Replayer
    }
}
