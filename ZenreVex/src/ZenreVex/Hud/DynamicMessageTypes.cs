namespace ZenreVex.Hud
{
    /// <summary>
    /// The kind of a message that a side program sends of a hand being played (its first stroke names it).
    /// </summary>
    public enum DynamicMessageTypes
    {
        /// <summary>
        /// GetMessageType maps only the exact strokes StartHand, Action and Deal.
        /// </summary>
        StartHand,
        Action,
        Deal,
    }
}
