using System.Runtime.CompilerServices;
using ZenreVex.DataModel;

namespace ZenreVex.Database
{
  public partial class PlayerInListViewModel
  {
    /// <summary>A row of the players' list: the player's hands and winnings, base stats and whether he has notes.</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public PlayerInListViewModel(PlayerHandsData handsData, BaseStats baseStats, bool hasNotes)
    {
      // Every shown field is set through Update, which also reads the nickname and room from
      // handsData.
      Update(handsData, baseStats, hasNotes);
    }
  }
}
