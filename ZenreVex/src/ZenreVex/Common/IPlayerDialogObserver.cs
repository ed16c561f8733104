using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Common
{
    /// <summary>
    /// Is told the player or the alias chosen in the player dialog (PlayerDialogViewModel)
    /// </summary>
    public interface IPlayerDialogObserver
    {
        /// <summary>
        /// Called with a single player; an alias goes to OnPlayerAliasSelected instead.
        /// </summary>
        void OnPlayerSelected(NicknameRoom player);

        void OnPlayerAliasSelected(PlayerAlias alias);
    }
}
