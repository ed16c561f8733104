namespace ZenreVex.Model.Interfaces
{
    /// <summary>A cell content that the HUD still shows after the player has folded.</summary>
    public interface IShouldBeShownAfterFold
    {
    }

    /// <summary>A cell content that is shown even where statistics are prohibited (it shows none).</summary>
    public interface IShoudBeShownIfStatisticsProhibited
    {
    }
}
