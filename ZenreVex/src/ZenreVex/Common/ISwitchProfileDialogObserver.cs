using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Is told the game type or HUD profile the user switched to (SwitchGametypeProfileDialogViewModel)
    /// </summary>
    public interface ISwitchProfileDialogObserver
    {
        /// <summary>
        /// Both methods give the game type and the id of the HUD profile chosen.
        /// </summary>
        void OnGameTypeSwitched(GameTypeOption gameType, int profileId);

        void OnProfileSwitched(GameTypeOption gameType, int profileId);
    }
}
