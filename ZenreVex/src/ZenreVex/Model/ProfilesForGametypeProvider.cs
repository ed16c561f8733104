/*
 * Picks the HUD or popup profile for a game type. It uses the configured id first, then the first
 * stored profile, and finally a newly constructed profile, so the result is never null.
 */
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Poker;
using Common;

namespace ZenreVex.Model
{
    public class ProfilesForGametypeProvider : IProfileForGametypeProvider
    {
        public HudProfile GetHudProfile(GameType gameType)
        {
            return ConfigGameTypes.I.GetHudProfileId(gameType).GetEntity<HudProfile>() ??
                   Workflow.Get<Repository<HudProfile>>().ListObjects.FirstOrDefault() ?? new HudProfile();
        }

        public PopupProfile GetPopupProfile(GameType gameType)
        {
            return ConfigGameTypes.I.GetPopupProfileId(gameType).GetEntity<PopupProfile>() ??
                   Workflow.Get<Repository<PopupProfile>>().ListObjects.FirstOrDefault() ?? new PopupProfile();
        }
    }
}
