namespace JalriVo.LiveActions
{
    /// <summary>
    /// One event of a live hand: a deal, a player's action, shown cards or the summary
    /// </summary>
    public interface ILiveAction
    {
    }
}
