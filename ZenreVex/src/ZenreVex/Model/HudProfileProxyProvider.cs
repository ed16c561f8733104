/*
 * Caches popup proxies per HUD profile id, each built from that profile's Popup.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Import;

namespace ZenreVex.Model
{
    public class HudProfileProxyProvider : MultiEntityProxyProvider<HudProfile, PopupProxy>
    {
        public HudProfileProxyProvider() : base(new Converter<HudProfile, PopupProxy>(x => new PopupProxy(x.Popup)))
        {
        }
    }
}
