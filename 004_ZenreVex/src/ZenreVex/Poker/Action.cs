namespace ZenreVex.Poker
{
    public enum ActionTypes
    {
        Fold,
        Call,
        Raise,
        Check,
        Bet,
        Undefined
    }
}
