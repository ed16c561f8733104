using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
  public partial class PlayersBadgeEventArgs
  {
    /// <summary>The player's badge (its id) that became active or inactive in the game type.</summary>
    public PlayersBadgeEventArgs(NicknameRoom player, int badgeId, GameTypeOption gameTypeOption)
    {
      Player = player;
      BadgeId = badgeId;
      GameTypeOption = gameTypeOption;
    }
  }
}
