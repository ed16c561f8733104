/*
 * Picks the HUD profile and the popup profile for a game type.
 */
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    public interface IProfileForGametypeProvider
    {
        HudProfile GetHudProfile(GameType hand);
        PopupProfile GetPopupProfile(GameType hand);
    }
}
