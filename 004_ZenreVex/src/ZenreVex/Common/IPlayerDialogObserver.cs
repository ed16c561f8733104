using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    /// <summary>Told which player or alias the user picked in the player dialog.</summary>
    public interface IPlayerDialogObserver
    {
        void OnPlayerSelected(NicknameRoom player);

        void OnPlayerAliasSelected(PlayerAlias alias);
    }
}
